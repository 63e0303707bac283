using System;

namespace Cryptography
{
    internal class CfbMode : CipherMode
    {
        /// <summary>
        /// Scratch space for the enciphered register, reused for every block.
        /// </summary>
        private readonly byte[] ivOutput;

        public CfbMode(byte[] iv) : base(iv)
        {
            this.ivOutput = new byte[iv.Length];
        }

        /// <summary>
        /// The register acts as a shift register: only the leading blockSize bytes of its
        /// enciphered form mask the data, and the produced ciphertext is shifted in.
        /// </summary>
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

            cipher.EncryptBlock(register, 0, register.Length, this.ivOutput, 0);
            for (var i = 0; i < blockSize; i++)
            {
                outputBuffer[outputOffset + i] = (byte) (this.ivOutput[i] ^ inputBuffer[inputOffset + i]);
            }

            // Shifts the register left by blockSize bytes; when the register is exactly one block
            // long this copies nothing.
            Buffer.BlockCopy(register, blockSize, register, 0, register.Length - blockSize);
            // The new ciphertext fills the tail, so a register of 16 bytes with blockSize 8 keeps 8
            // old bytes and 8 new ones.
            Buffer.BlockCopy(outputBuffer, outputOffset, register, register.Length - blockSize, blockSize);
            return blockSize;
        }

        /// <summary>
        /// The keystream is taken before the register is shifted, because the shift changes the
        /// register.
        /// </summary>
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

            cipher.EncryptBlock(register, 0, register.Length, this.ivOutput, 0);
            Buffer.BlockCopy(register, blockSize, register, 0, register.Length - blockSize);
            // Decryption feeds back the incoming ciphertext, keeping both sides' registers equal.
            Buffer.BlockCopy(inputBuffer, inputOffset, register, register.Length - blockSize, blockSize);
            for (var i = 0; i < blockSize; i++)
            {
                outputBuffer[outputOffset + i] = (byte) (this.ivOutput[i] ^ inputBuffer[inputOffset + i]);
            }

            return blockSize;
        }
    }
}
