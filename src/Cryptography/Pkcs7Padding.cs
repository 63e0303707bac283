/*
 * Returns a new array of the input followed by padding bytes, each set to the padding length, so
 * the total is a multiple of the block size.
 */
using System;

namespace Cryptography
{
    internal class Pkcs7Padding : Padding
    {
        public override byte[] Pad(int blockSize, byte[] input, int offset, int length)
        {
            // Never 0: a length already on a block boundary, such as 16 with blockSize 16, gets a
            // whole extra block.
            int paddingLength = blockSize - length % blockSize;
            return this.Pad(input, offset, length, paddingLength);
        }

        public override byte[] Pad(byte[] input, int offset, int length, int paddingLength)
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
