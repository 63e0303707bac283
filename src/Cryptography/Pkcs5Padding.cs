/*
 * Pads data to a multiple of the block size, returning a new array of the copied input followed by
 * bytes that each hold the padding length.
 */
using System;

namespace Cryptography
{
    internal class Pkcs5Padding : Padding
    {
        public override byte[] Pad(int blockSize, byte[] input, int offset, int length)
        {
            // Ranges from 1 to blockSize: length 13 with blockSize 8 adds 3, length 16 adds a full
            // 8.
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
