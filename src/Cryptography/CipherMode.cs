namespace Cryptography
{
    /// <summary>
    /// Base of the chaining modes over a cipher.
    /// </summary>
    internal abstract class CipherMode
    {
        /// <summary>
        /// The register: a copy of the IV, which the modes change in place.
        /// </summary>
        protected readonly byte[] register;

        /// <summary>
        /// The block size.
        /// </summary>
        protected int blockSize;

        protected Cipher cipher;

        protected CipherMode(byte[] iv)
        {
            register = (byte[])iv.Clone();
        }

        /// <summary>
        /// Hands the mode its cipher and block size.
        /// </summary>
        internal void Initialize(Cipher cipher, int blockSize)
        {
            this.cipher = cipher;
            this.blockSize = blockSize;
        }

        public abstract int EncryptBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset);

        public abstract int DecryptBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset);
    }
}
