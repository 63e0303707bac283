using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace 줍
{
    internal class 죚 : 쥑.죟
    {
        /// <summary>
        /// Holds the enciphered counter block; apq itself is the counter.
        /// </summary>
        private readonly byte[] counterOutput;

        public 죚(byte[] iv) : base(iv)
        {
            this.counterOutput = new byte[iv.Length];
        }

        /// <summary>
        /// Encryption and decryption are the same XOR with a keystream from the enciphered counter.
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

            app.쥑(apq, 0, apq.Length, this.counterOutput, 0);
            for (var i = 0; i < apr; i++)
            {
                outputBuffer[outputOffset + i] = (byte) (this.counterOutput[i] ^ inputBuffer[inputOffset + i]);
            }

            // Increments apq as a big-endian number, carrying from the last byte; 0x00FF becomes
            // 0x0100, and all 0xFF bytes wrap to zero.
            var index = apq.Length;
            while (--index >= 0)
            {
                if (++apq[index] != 0)
                {
                    break;
                }
            }

            return apr;
        }

        /// <summary>
        /// Identical to encryption so that both directions advance the same counter sequence.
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

            app.쥑(apq, 0, apq.Length, this.counterOutput, 0);
            for (var i = 0; i < apr; i++)
            {
                outputBuffer[outputOffset + i] = (byte) (this.counterOutput[i] ^ inputBuffer[inputOffset + i]);
            }

            var index = apq.Length;
            while (--index >= 0)
            {
                if (++apq[index] != 0)
                {
                    break;
                }
            }

            return apr;
        }
    }
}
