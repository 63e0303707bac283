using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace 줍
{
    internal class 줊 : 쥑.죟
    {
        /// <summary>
        /// Scratch space for the enciphered register.
        /// </summary>
        private readonly byte[] ivOutput;

        public 줊(byte[] iv) : base(iv)
        {
            this.ivOutput = new byte[iv.Length];
        }

        /// <summary>
        /// Unlike the shifted feedback mode, the register takes the keystream after each block.
        /// </summary>
        public override int 쥑(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            if (inputBuffer.Length - inputOffset < apr)
            {
                throw new ArgumentException(b.dn.줵줇());
            }

            if (outputBuffer.Length - outputOffset < apr)
            {
                throw new ArgumentException(b.dn.줵줌());
            }

            if (inputCount != apr)
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    b.dn.줵줼(), apr));
            }

            // Only the leading apr bytes of the enciphered register are used as keystream.
            app.쥑(apq, 0, apq.Length, this.ivOutput, 0);
            for (var i = 0; i < apr; i++)
            {
                outputBuffer[outputOffset + i] = (byte) (this.ivOutput[i] ^ inputBuffer[inputOffset + i]);
            }

            // Shift left by apr bytes, then append the keystream, so the register length stays
            // fixed.
            Buffer.BlockCopy(apq, apr, apq, 0, apq.Length - apr);
            Buffer.BlockCopy(this.ivOutput, 0, apq, apq.Length - apr, apr);
            return apr;
        }

        /// <summary>
        /// Decryption repeats encryption exactly, so the register is fed the same keystream, not
        /// the data.
        /// </summary>
        public override int 줆(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            if (inputBuffer.Length - inputOffset < apr)
            {
                throw new ArgumentException(b.dn.줵줇());
            }

            if (outputBuffer.Length - outputOffset < apr)
            {
                throw new ArgumentException(b.dn.줵줌());
            }

            if (inputCount != apr)
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    b.dn.줵줼(), apr));
            }

            app.쥑(apq, 0, apq.Length, this.ivOutput, 0);
            for (var i = 0; i < apr; i++)
            {
                outputBuffer[outputOffset + i] = (byte) (this.ivOutput[i] ^ inputBuffer[inputOffset + i]);
            }

            Buffer.BlockCopy(apq, apr, apq, 0, apq.Length - apr);
            // Feeding back the keystream here keeps this method matching the encrypt direction
            // step by step.
            Buffer.BlockCopy(this.ivOutput, 0, apq, apq.Length - apr, apr);
            return apr;
        }
    }
}
