namespace Cryptography
{
    internal interface ICipher
    {
        /// <summary>
        /// Enciphers a whole array.
        /// </summary>
        byte[] Encrypt(byte[] input);
    }

    /// <summary>
    /// Base of a cipher: the block calls that a chaining mode makes, and whole-array calls.
    /// </summary>
    internal abstract class Cipher : ICipher
    {
        /// <summary>
        /// The derived cipher keeps and schedules the key itself.
        /// </summary>
        protected Cipher(byte[] key)
        {
        }

        /// <summary>
        /// The cipher's minimum data size.
        /// </summary>
        public abstract byte GetMinimumDataSize();

        public abstract int EncryptBlock(byte[] input, int offset, int count, byte[] output, int outputOffset);

        public abstract int DecryptBlock(byte[] input, int offset, int count, byte[] output, int outputOffset);

        public abstract byte[] Encrypt(byte[] input, int offset, int count);

        public abstract byte[] Decrypt(byte[] input);

        public abstract byte[] Decrypt(byte[] input, int offset, int count);

        byte[] ICipher.Encrypt(byte[] input)
        {
            return Encrypt(input, 0, input.Length);
        }
    }
}
