/*
 * Chains blocks cipher-block style: encryption XORs the plaintext into the register, enciphers it
 * and keeps the resulting ciphertext as the next register, while decryption deciphers a block,
 * XORs it with the register and then stores that block's ciphertext in it. The register is the
 * only state carried between calls, so blocks must go through one instance in order.
 */
using System;

namespace Cryptography
{
    internal class CbcMode : CipherMode
    {
        public CbcMode(byte[] iv) : base(iv)
        {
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

            // The plaintext is folded into the register in place, so the register no longer holds
            // the previous ciphertext.
            for (var i = 0; i < blockSize; i++)
            {
                register[i] ^= inputBuffer[inputOffset + i];
            }

            // The whole mixed register is enciphered straight into the output; inputCount is
            // already known to equal blockSize.
            cipher.EncryptBlock(register, 0, inputCount, outputBuffer, outputOffset);

            // The fresh ciphertext becomes the register, ready to be mixed with the next plaintext
            // block.
            Buffer.BlockCopy(outputBuffer, outputOffset, register, 0, register.Length);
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

            // The ciphertext is kept before the call, since outputBuffer may overlap inputBuffer.
            byte[] ciphertext = new byte[register.Length];
            Buffer.BlockCopy(inputBuffer, inputOffset, ciphertext, 0, register.Length);
            cipher.DecryptBlock(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
            for (var i = 0; i < blockSize; i++)
            {
                // Undoes the XOR applied during encryption, using the previous ciphertext or the
                // starting register.
                outputBuffer[outputOffset + i] ^= register[i];
            }

            // Only now does the saved ciphertext replace the register, because the XOR above still
            // needed the old value.
            Buffer.BlockCopy(ciphertext, 0, register, 0, register.Length);
            return blockSize;
        }
    }
}
