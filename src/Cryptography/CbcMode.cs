using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace 줍
{
    internal class 줦 : 쥑.죟
    {
        public 줦(byte[] iv) : base(iv)
        {
        }

        /// <summary>
        /// Each block is XORed into the chaining state before it is enciphered, so blocks must be
        /// processed in order.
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

            // The plaintext is folded into apq in place, so apq no longer holds the previous
            // ciphertext.
            for (var i = 0; i < apr; i++)
            {
                apq[i] ^= inputBuffer[inputOffset + i];
            }

            app.쥑(apq, 0, inputCount, outputBuffer, outputOffset);

            // The ciphertext just written becomes the chaining value for the next block.
            Buffer.BlockCopy(outputBuffer, outputOffset, apq, 0, apq.Length);
            return apr;
        }

        /// <summary>
        /// Decryption undoes the cipher first and then XORs the previous ciphertext, the reverse of
        /// encryption.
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

            // The ciphertext is kept before the call, since outputBuffer may overlap inputBuffer.
            byte[] ciphertext = new byte[apq.Length];
            Buffer.BlockCopy(inputBuffer, inputOffset, ciphertext, 0, apq.Length);
            app.줆(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
            for (var i = 0; i < apr; i++)
            {
                outputBuffer[outputOffset + i] ^= apq[i];
            }

            // The input ciphertext, not the output, becomes the next chaining value.
            Buffer.BlockCopy(ciphertext, 0, apq, 0, apq.Length);
            return apr;
        }
    }
}
