namespace Cryptography
{
    /// <summary>
    /// Base of the paddings: pads data to a multiple of the block size.
    /// </summary>
    internal abstract class Padding
    {
        public abstract byte[] Pad(int blockSize, byte[] input, int offset, int length);

        public abstract byte[] Pad(byte[] input, int offset, int length, int paddingLength);
    }
}
