using System;

namespace 줍
{
    internal class 죺 : 쥑.죻
    {
        public override byte[] 쥑(int blockSize, byte[] input, int offset, int length)
        {
            // Aligned input still gains a whole block of padding; for blockSize 8 and length 8 it
            // is 8.
            int paddingLength = blockSize - length % blockSize;
            return (this.쥑(input, offset, length, paddingLength));
        }

        /// <summary>
        /// Every added byte stores the pad length, so paddingLength above 255 would wrap when
        /// stored.
        /// </summary>
        public override byte[] 쥑(byte[] input, int offset, int length, int paddingLength)
        {
            var output = new byte[length + paddingLength];
            System.Buffer.BlockCopy(input, offset, output, 0, length);
            for (var i = 0; i < paddingLength; i++)
            {
                output[length + i] = (byte) paddingLength;
            }

            return output;
        }
    }
}
