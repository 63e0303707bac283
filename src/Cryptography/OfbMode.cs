using System;

namespace Cryptography
{
    internal class OfbMode : CipherMode
    {
        /// <summary>
        /// Scratch space for the enciphered register.
        /// </summary>
        private readonly byte[] ivOutput;

        public OfbMode(byte[] iv) : base(iv)
        {
            this.ivOutput = new byte[iv.Length];
        }

        /// <summary>
        /// Unlike the shifted feedback mode, the register takes the keystream after each block.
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

            // Only the leading blockSize bytes of the enciphered register are used as keystream.
            cipher.EncryptBlock(register, 0, register.Length, this.ivOutput, 0);
            for (var i = 0; i < blockSize; i++)
            {
                outputBuffer[outputOffset + i] = (byte) (this.ivOutput[i] ^ inputBuffer[inputOffset + i]);
            }

            // Shift left by blockSize bytes, then append the keystream, so the register length
            // stays fixed.
            Buffer.BlockCopy(register, blockSize, register, 0, register.Length - blockSize);
            Buffer.BlockCopy(this.ivOutput, 0, register, register.Length - blockSize, blockSize);
            return blockSize;
        }

        /// <summary>
        /// Decryption repeats encryption exactly, so the register is fed the same keystream, not
        /// the data.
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
            for (var i = 0; i < blockSize; i++)
            {
                outputBuffer[outputOffset + i] = (byte) (this.ivOutput[i] ^ inputBuffer[inputOffset + i]);
            }

            Buffer.BlockCopy(register, blockSize, register, 0, register.Length - blockSize);
            // Feeding back the keystream here keeps this method matching the encrypt direction
            // step by step.
            Buffer.BlockCopy(this.ivOutput, 0, register, register.Length - blockSize, blockSize);
            return blockSize;
        }
    }
}
