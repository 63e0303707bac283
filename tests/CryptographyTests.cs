/*
 * Unit tests for the cipher modes, the paddings, RC4 and the byte and stream helpers. Each mode is
 * built over an RC4 cipher as its block primitive, and the tests check round trips, chaining, the
 * counter carry and block-size checks against it. RC4 keeps its keystream position between Encrypt
 * calls, so every mode and every expected value starts from a new cipher instance. Reusing one
 * instance would shift the keystream and break the comparisons. The byte helpers are checked for
 * hex and Base64 round trips, comparison of equal and unequal arrays, and clearing. ReadExactly is
 * driven by a stream that hands out one byte per read.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using BrineFen.UniversalRobots.Internal;
using Cryptography;
using Xunit;

namespace BrineFen.UniversalRobots.Tests
{
    public class CryptographyTests
    {
        static readonly byte[] Key = Encoding.ASCII.GetBytes("Key");
        static readonly byte[] Plaintext = Encoding.ASCII.GetBytes("Plaintext");

        /// <summary>
        /// Any name other than CBC, CFB or CTR falls through to OFB. The block size passed to
        /// Initialize is the IV length, so a 16-byte IV gives 16-byte blocks.
        /// </summary>
        static CipherMode Mode(string name, byte[] iv)
        {
            CipherMode mode = name == "CBC" ? new CbcMode(iv) : name == "CFB" ? new CfbMode(iv) : name == "CTR" ? new CtrMode(iv) : (CipherMode)new OfbMode(iv);
            mode.Initialize(new Rc4Cipher(Key, false), iv.Length);
            return mode;
        }

        [Fact]
        public void PaddingsFillUpToTheBlockSize()
        {
            foreach (var padding in new Padding[] { new Pkcs7Padding(), new Pkcs5Padding() })
            {
                // Twenty bytes at block size 16 need 12 more to reach 32, so every padding byte
                // holds the value 12.
                var padded = padding.Pad(16, Enumerable.Repeat((byte)7, 20).ToArray(), 0, 20);
                Assert.Equal(32, padded.Length);
                Assert.All(padded.Take(20), value => Assert.Equal(7, value));
                Assert.All(padded.Skip(20), value => Assert.Equal(12, value));
                // Input that is already a whole block still gets a full extra block of sixteen
                // 16s, so the pad is never empty.
                Assert.Equal(Enumerable.Repeat((byte)16, 16), padding.Pad(16, new byte[16], 0, 16).Skip(16));
            }
        }

        [Theory]
        [InlineData("CBC", false)]
        [InlineData("CBC", true)]
        [InlineData("CFB", false)]
        [InlineData("CTR", false)]
        [InlineData("OFB", false)]
        public void ModeDecryptsWhatItEncrypted(string name, bool inPlace)
        {
            var iv = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
            var plain = Encoding.ASCII.GetBytes("Three blocks of plaintext that run to 48 bytes..");
            var encryptor = Mode(name, iv);
            var decryptor = Mode(name, iv);
            var cipher = new byte[48];
            for (int i = 0; i < 48; i += 16)
            {
                encryptor.EncryptBlock(plain, i, 16, cipher, i);
            }

            // Only CBC runs in place. There, each DecryptBlock overwrites the ciphertext block it
            // reads, yet CBC needs that block again as the chaining value for the next block. The
            // round trip passes only if that block is kept before it is overwritten.
            var back = inPlace ? (byte[])cipher.Clone() : new byte[48];
            for (int i = 0; i < 48; i += 16)
            {
                decryptor.DecryptBlock(inPlace ? back : cipher, i, 16, back, i);
            }
            Assert.NotEqual(plain, cipher);
            Assert.Equal(plain, back);
        }

        [Fact]
        public void CbcChainsEqualBlocksApart()
        {
            var mode = Mode("CBC", new byte[16]);
            var cipher = new byte[32];
            // Both blocks are zeros under a zero IV. The second block is chained with the first
            // ciphertext block, so the two outputs are expected to differ.
            mode.EncryptBlock(new byte[16], 0, 16, cipher, 0);
            mode.EncryptBlock(new byte[16], 0, 16, cipher, 16);
            Assert.NotEqual(cipher.Take(16), cipher.Skip(16));
        }

        [Fact]
        public void CtrCounterCarriesAcrossAByte()
        {
            var iv = new byte[16];
            // A counter ending in 0xFF must carry when it is incremented: 00…00FF plus one is
            // 00…0100, which is the value built in next.
            iv[15] = 0xFF;
            var next = new byte[16];
            next[14] = 1;
            var mode = Mode("CTR", iv);
            var output = new byte[32];
            // The plaintext is all zeros, so each output block equals the encrypted counter block.
            mode.EncryptBlock(new byte[16], 0, 16, output, 0);
            mode.EncryptBlock(new byte[16], 0, 16, output, 16);
            // One fresh cipher encrypts both counters in turn. This matches the keystream position
            // that the mode's own cipher reaches after two blocks.
            var cipher = new Rc4Cipher(Key, false);
            Assert.Equal(cipher.Encrypt(iv, 0, 16).Concat(cipher.Encrypt(next, 0, 16)), output);
        }

        [Fact]
        public void BlockOfTheWrongSizeThrows()
        {
            // An 8-byte block against the 16-byte block size taken from the IV is rejected with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => Mode("CFB", new byte[16]).EncryptBlock(new byte[16], 0, 8, new byte[16], 0));
        }

        [Fact]
        public void Rc4WithAndWithoutTheDrop()
        {
            var expected = new byte[] { 0xBB, 0xF3, 0x16, 0xE8, 0xD9, 0x40, 0xAF, 0x0A, 0xD3 };
            Assert.Equal(expected, new Rc4Cipher(Key, false).Encrypt(Plaintext, 0, Plaintext.Length));

            var skipped = new Rc4Cipher(Key, false);
            // After this cipher consumes 1536 keystream bytes, its next output should equal that
            // of a cipher constructed with the drop flag set.
            skipped.Encrypt(new byte[1536], 0, 1536);
            var dropped = new Rc4Cipher(Key, true).Encrypt(Plaintext, 0, Plaintext.Length);
            Assert.NotEqual(expected, dropped);
            Assert.Equal(skipped.Encrypt(Plaintext, 0, Plaintext.Length), dropped);

            // Offset 5 with count 5 reaches index 9 of a 9-byte array. The test expects the array
            // access itself to throw, rather than an argument exception.
            Assert.Throws<IndexOutOfRangeException>(() => new Rc4Cipher(Key, false).Encrypt(Plaintext, 5, 5));
        }

        [Fact]
        public void HexAndBase64()
        {
            var data = new byte[] { 0x3C, 0xA0, 0x09 };
            Assert.Equal("3CA009", ByteHelpers.ToHexUpper(data));
            Assert.Equal("3ca009", ByteHelpers.ToHexLower(data));
            // FromHex accepts either letter case. An odd digit count such as "3CA" raises a
            // FormatException.
            Assert.Equal(data, ByteHelpers.FromHex("3ca009"));
            Assert.Equal(data, ByteHelpers.FromHex("3CA009"));
            Assert.Throws<FormatException>(() => ByteHelpers.FromHex("3CA"));
            Assert.Equal(data, ByteHelpers.FromBase64(ByteHelpers.ToBase64(data)));
        }

        [Fact]
        public void CompareAndClear()
        {
            Assert.True(ByteHelpers.ConstantTimeEquals(new byte[] { 1, 2 }, new byte[] { 1, 2 }));
            Assert.False(ByteHelpers.ConstantTimeEquals(new byte[] { 1, 2 }, new byte[] { 1, 3 }));
            // Arrays of different lengths throw instead of returning false.
            Assert.Throws<ArgumentException>(() => ByteHelpers.ConstantTimeEquals(new byte[] { 1 }, new byte[] { 1, 2 }));

            var buffer = new byte[] { 1, 2, 3 };
            ByteHelpers.Clear(buffer);
            Assert.Equal(new byte[3], buffer);
        }

        /// <summary>
        /// Returns at most one byte per Read, so a caller that needs three bytes must loop over
        /// several short reads.
        /// </summary>
        class TrickleStream : MemoryStream
        {
            internal TrickleStream(byte[] data) : base(data)
            {
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                return base.Read(buffer, offset, Math.Min(count, 1));
            }
        }

        [Fact]
        public void ReadExactlyFillsTheBufferFromShortReads()
        {
            var buffer = new byte[3];
            StreamExtensions.ReadExactly(new TrickleStream(new byte[] { 1, 2, 3 }), buffer, 0, 3);
            Assert.Equal(new byte[] { 1, 2, 3 }, buffer);
            // Two available bytes for a three-byte request end in EndOfStreamException, not in a
            // short count.
            Assert.Throws<EndOfStreamException>(() => StreamExtensions.ReadExactly(new TrickleStream(new byte[2]), buffer, 0, 3));
        }
    }
}
