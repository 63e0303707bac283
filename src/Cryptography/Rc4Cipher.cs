/*
 * Implements the RC4 stream cipher. The constructor runs the key schedule to build a 256-byte
 * permutation, and can optionally skip ahead past the first 1536 keystream bytes. Encryption and
 * decryption both XOR data with the same keystream through Process, so they are the same
 * operation. The state keeps advancing across calls, so the two sides must process bytes in the
 * same order and amounts to stay in step.
 */
namespace Cryptography
{
	internal sealed class Rc4Cipher : Cipher
	{
		public override byte GetMinimumDataSize()
		{
			// Zero, because Process works byte by byte and has no block size.
			return 0;
		}

		public Rc4Cipher(byte[] key, bool dropInitialKeystream) : base(key)
		{
			this.key = key;
			this.SetKey(this.key);
			// Encrypting a 1536-byte zero buffer and ignoring the output only serves to advance
			// the keystream past its first bytes.
			if (dropInitialKeystream)
			{
				((ICipher)this).Encrypt(new byte[1536]);
			}
		}

		public override int EncryptBlock(byte[] input, int offset, int count, byte[] output, int outputOffset)
		{
			return this.Process(input, offset, count, output, outputOffset);
		}

		public override int DecryptBlock(byte[] input, int offset, int count, byte[] output, int outputOffset)
		{
			return this.Process(input, offset, count, output, outputOffset);
		}

		public override byte[] Encrypt(byte[] input, int offset, int count)
		{
			byte[] output = new byte[count];
			this.Process(input, offset, count, output, 0);
			return output;
		}

		public override byte[] Decrypt(byte[] input)
		{
			return this.Decrypt(input, 0, input.Length);
		}

		public override byte[] Decrypt(byte[] input, int offset, int count)
		{
			byte[] output = new byte[count];
			this.Process(input, offset, count, output, 0);
			return output;
		}

		private int Process(byte[] input, int offset, int count, byte[] output, int outputOffset)
		{
			// Both bounds checks run before any state changes, so a rejected call leaves the
			// keystream position untouched.
			if (offset + count > input.Length)
			{
				throw new System.IndexOutOfRangeException(b.dn.줹줺());
			}
			if (outputOffset + count > output.Length)
			{
				throw new System.IndexOutOfRangeException(b.dn.줹쥐());
			}
			for (int i = 0; i < count; i++)
			{
				// Each byte advances indexI, moves indexJ by state[indexI], swaps the two entries,
				// and XORs the input with the entry at their sum mod 256.
				this.indexI = this.indexI + 1 & 255;
				this.indexJ = this.state[this.indexI] + this.indexJ & 255;
				byte temp = this.state[this.indexI];
				this.state[this.indexI] = this.state[this.indexJ];
				this.state[this.indexJ] = temp;
				output[i + outputOffset] = (byte)(input[i + offset] ^ this.state[this.state[this.indexI] + this.state[this.indexJ] & 255]);
			}
			return count;
		}

		private void SetKey(byte[] keyBytes)
		{
			this.key = keyBytes;
			// Resetting both indices makes a rekey start the keystream from its beginning.
			this.indexI = (this.indexJ = 0);
			if (this.state == null)
			{
				this.state = new byte[StateSize];
			}
			for (int i = 0; i < StateSize; i++)
			{
				this.state[i] = (byte)i;
			}
			int keyIndex = 0;
			int swapIndex = 0;
			for (int i = 0; i < StateSize; i++)
			{
				// Key bytes repeat cyclically, so a 16-byte key is used 16 times over the 256
				// positions. An empty key throws on keyBytes[0].
				swapIndex = (keyBytes[keyIndex] & 255) + this.state[i] + swapIndex & 255;
				byte temp = this.state[i];
				this.state[i] = this.state[swapIndex];
				this.state[swapIndex] = temp;
				keyIndex = (keyIndex + 1) % keyBytes.Length;
			}
		}

		/// <summary>
		/// A permutation of 0..255 that, along with indexI and indexJ, carries the keystream
		/// position between calls.
		/// </summary>
		private byte[] state;

		private int indexI;

		private int indexJ;

		private byte[] key;

		private static readonly int StateSize = 256;
	}
}
