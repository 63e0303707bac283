namespace Cryptography
{
	internal sealed class Rc4Cipher : 죞.죱
	{
		[System.Runtime.CompilerServices.SpecialName]
		public override byte 쥑()
		{
			return 0;
		}

		public Rc4Cipher(byte[] key, bool dropInitialKeystream) : base(key)
		{
			this.key = key;
			this.SetKey(this.key);
			if (dropInitialKeystream)
			{
				((쥑.쥕)this).줆(new byte[1536]);
			}
		}

		public override int 쥑(byte[] input, int offset, int count, byte[] output, int outputOffset)
		{
			return this.Process(input, offset, count, output, outputOffset);
		}

		public override int 줆(byte[] input, int offset, int count, byte[] output, int outputOffset)
		{
			return this.Process(input, offset, count, output, outputOffset);
		}

		public override byte[] 쥑(byte[] input, int offset, int count)
		{
			byte[] array = new byte[count];
			this.Process(input, offset, count, array, 0);
			return array;
		}

		public override byte[] 쥑(byte[] input)
		{
			return this.줆(input, 0, input.Length);
		}

		public override byte[] 줆(byte[] input, int offset, int count)
		{
			byte[] array = new byte[count];
			this.Process(input, offset, count, array, 0);
			return array;
		}

		private int Process(byte[] input, int offset, int count, byte[] output, int outputOffset)
		{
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
				this.indexI = this.indexI + 1 & 255;
				this.indexJ = (int)(this.state[this.indexI] + this.indexJ) & 255;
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
			this.indexI = (this.indexJ = 0);
			if (this.state == null)
			{
				this.state = new byte[StateSize];
			}
			for (int i = 0; i < StateSize; i++)
			{
				this.state[i] = (byte)i;
			}
			int num = 0;
			int num2 = 0;
			for (int i = 0; i < StateSize; i++)
			{
				num2 = ((int)keyBytes[num] & 255) + (int)this.state[i] + num2 & 255;
				byte temp = this.state[i];
				this.state[i] = this.state[num2];
				this.state[num2] = temp;
				num = (num + 1) % keyBytes.Length;
			}
		}

		private byte[] state;

		private int indexI;

		private int indexJ;

		private byte[] key;

		private static readonly int StateSize = 256;
	}
}
