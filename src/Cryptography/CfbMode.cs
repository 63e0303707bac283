using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace 줍
{
    internal class 죢 : 쥑.죟
    {
        /// <summary>
        /// Scratch space for the enciphered register, reused for every block.
        /// </summary>
        private readonly byte[] ivOutput;

        public 죢(byte[] iv) : base(iv)
        {
            this.ivOutput = new byte[iv.Length];
        }

        /// <summary>
        /// apq acts as a shift register: only the leading apr bytes of its enciphered form mask the
        /// data, and the produced ciphertext is shifted in.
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

            app.쥑(apq, 0, apq.Length, this.ivOutput, 0);
            for (var i = 0; i < apr; i++)
            {
                outputBuffer[outputOffset + i] = (byte) (this.ivOutput[i] ^ inputBuffer[inputOffset + i]);
            }

            // Shifts the register left by apr bytes; when apq is exactly one block long this
            // copies nothing.
            Buffer.BlockCopy(apq, apr, apq, 0, apq.Length - apr);
            // The new ciphertext fills the tail, so a register of 16 bytes with apr 8 keeps 8 old
            // bytes and 8 new ones.
            Buffer.BlockCopy(outputBuffer, outputOffset, apq, apq.Length - apr, apr);
            return apr;
        }

        /// <summary>
        /// The keystream is taken before the register is shifted, because the shift changes apq.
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
            Buffer.BlockCopy(apq, apr, apq, 0, apq.Length - apr);
            // Decryption feeds back the incoming ciphertext, keeping both sides' registers equal.
            Buffer.BlockCopy(inputBuffer, inputOffset, apq, apq.Length - apr, apr);
            for (var i = 0; i < apr; i++)
            {
                outputBuffer[outputOffset + i] = (byte) (this.ivOutput[i] ^ inputBuffer[inputOffset + i]);
            }

            return apr;
        }
    }
}
