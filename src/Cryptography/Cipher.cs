namespace 쥑
{
    internal interface 쥕
    {
        /// <summary>
        /// Enciphers a whole array.
        /// </summary>
        byte[] 줆(byte[] input);
    }
}

namespace 죞
{
    /// <summary>
    /// Base of a cipher: the block calls that a chaining mode makes, and whole-array calls.
    /// </summary>
    internal abstract class 죱 : 쥑.쥕
    {
        /// <summary>
        /// The derived cipher keeps and schedules the key itself.
        /// </summary>
        protected 죱(byte[] key)
        {
        }

        /// <summary>
        /// The cipher's minimum data size.
        /// </summary>
        public abstract byte 쥑();

        public abstract int 쥑(byte[] input, int offset, int count, byte[] output, int outputOffset);

        public abstract int 줆(byte[] input, int offset, int count, byte[] output, int outputOffset);

        public abstract byte[] 쥑(byte[] input, int offset, int count);

        public abstract byte[] 쥑(byte[] input);

        public abstract byte[] 줆(byte[] input, int offset, int count);

        byte[] 쥑.쥕.줆(byte[] input)
        {
            return 쥑(input, 0, input.Length);
        }
    }
}
