/*
 * Runs the block cipher as a counter-driven keystream: each call enciphers the register, XORs the
 * leading blockSize bytes of the result with the input, and then increments the register. Because
 * XOR with the same keystream undoes itself, encrypt and decrypt perform identical steps, and a
 * matching result needs the same starting register and the same block order.
 */
using System;

namespace Cryptography
{
    internal class CtrMode : CipherMode
    {
        /// <summary>
        /// Holds the enciphered counter block; the register itself is the counter.
        /// </summary>
        private readonly byte[] counterOutput;

        public CtrMode(byte[] iv) : base(iv)
        {
            this.counterOutput = new byte[iv.Length];
        }

        public override int EncryptBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            if (inputBuffer.Length - inputOffset < blockSize)
            {
                throw new ArgumentException(b.dn.줵줇());
            }

            if (outputBuffer.Length - outputOffset < blockSize)
            {
                throw new ArgumentException(b.dn.줵줌());
            }

            if (inputCount != blockSize)
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    b.dn.줵줼(), blockSize));
            }

            // The cipher is only run forward here; the input never passes through it.
            cipher.EncryptBlock(register, 0, register.Length, this.counterOutput, 0);
            for (var i = 0; i < blockSize; i++)
            {
                // Bytes of counterOutput beyond blockSize, if the register is longer, go unused.
                outputBuffer[outputOffset + i] = (byte) (this.counterOutput[i] ^ inputBuffer[inputOffset + i]);
            }

            // Increments the register as a big-endian number, carrying from the last byte; 0x00FF
            // becomes 0x0100, and all 0xFF bytes wrap to zero.
            var index = register.Length;
            while (--index >= 0)
            {
                if (++register[index] != 0)
                {
                    break;
                }
            }

            return blockSize;
        }

        public override int DecryptBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            if (inputBuffer.Length - inputOffset < blockSize)
            {
                throw new ArgumentException(b.dn.줵줇());
            }

            if (outputBuffer.Length - outputOffset < blockSize)
            {
                throw new ArgumentException(b.dn.줵줌());
            }

            if (inputCount != blockSize)
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    b.dn.줵줼(), blockSize));
            }

            // Decryption also enciphers the counter, since it must regenerate the exact keystream
            // used for encryption.
            cipher.EncryptBlock(register, 0, register.Length, this.counterOutput, 0);
            for (var i = 0; i < blockSize; i++)
            {
                outputBuffer[outputOffset + i] = (byte) (this.counterOutput[i] ^ inputBuffer[inputOffset + i]);
            }

            // The counter advances the same way as in EncryptBlock, so the two directions stay in
            // step block by block.
            var index = register.Length;
            while (--index >= 0)
            {
                if (++register[index] != 0)
                {
                    break;
                }
            }

            return blockSize;
        }
    }
}
