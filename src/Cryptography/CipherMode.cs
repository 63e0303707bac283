namespace 쥑
{
    /// <summary>
    /// Base of the chaining modes over a cipher.
    /// </summary>
    internal abstract class 죟
    {
        /// <summary>
        /// The register: a copy of the IV, which the modes change in place.
        /// </summary>
        protected readonly byte[] apq;

        /// <summary>
        /// The block size.
        /// </summary>
        protected int apr;

        protected 죞.죱 app;

        protected 죟(byte[] iv)
        {
            apq = (byte[])iv.Clone();
        }

        /// <summary>
        /// Hands the mode its cipher and block size.
        /// </summary>
        internal void Initialize(죞.죱 cipher, int blockSize)
        {
            app = cipher;
            apr = blockSize;
        }

        public abstract int 쥑(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset);

        public abstract int 줆(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset);
    }
}
