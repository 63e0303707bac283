namespace 쥑
{
    /// <summary>
    /// Base of the paddings: pads data to a multiple of the block size.
    /// </summary>
    internal abstract class 죻
    {
        public abstract byte[] 쥑(int blockSize, byte[] input, int offset, int length);

        public abstract byte[] 쥑(byte[] input, int offset, int length, int paddingLength);
    }
}
