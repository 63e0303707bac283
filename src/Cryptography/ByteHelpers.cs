/*
 * Byte-array helpers for cryptographic code: equality checks that visit every byte whatever the
 * data, zeroing of buffers and struct values, and hex and Base64 conversion. Each public
 * ConstantTimeEquals and Clear overload validates its arguments and then hands off to a shared
 * core method, so the cores assume in-range offsets and counts. The text conversions return null
 * for null input instead of throwing.
 */
using System;
using System.Runtime.CompilerServices;

namespace Cryptography
{
    internal static class ByteHelpers
    {
        /// <summary>
        /// Arrays of different lengths throw rather than return false, so callers must compare only
        /// values of equal length.
        /// </summary>
        internal static bool ConstantTimeEquals(byte[] left, byte[] right)
        {
            if (left == null)
            {
                throw new ArgumentNullException(b.dn.줆쥄());
            }

            if (right == null)
            {
                throw new ArgumentNullException(b.dn.줆죨());
            }

            if (left.Length != right.Length)
            {
                throw new ArgumentException(b.dn.줆줐());
            }

            return ConstantTimeEqualsCore(left, 0, right, 0, left.Length) != 0;
        }

        internal static bool ConstantTimeEquals(ArraySegment<byte> left, ArraySegment<byte> right)
        {
            if (left.Array == null)
            {
                throw new ArgumentNullException(b.dn.줆죰());
            }

            if (right.Array == null)
            {
                throw new ArgumentNullException(b.dn.줆죯());
            }

            if (left.Count != right.Count)
            {
                throw new ArgumentException(b.dn.줆줄());
            }

            return ConstantTimeEqualsCore(left.Array, left.Offset, right.Array, right.Offset, left.Count) != 0;
        }

        internal static bool ConstantTimeEquals(byte[] left, int leftOffset, byte[] right, int rightOffset, int count)
        {
            if (left == null)
            {
                throw new ArgumentNullException(b.dn.줆쥄());
            }

            if (leftOffset < 0)
            {
                throw new ArgumentOutOfRangeException(b.dn.줆죪(), b.dn.줆죧());
            }

            if (right == null)
            {
                throw new ArgumentNullException(b.dn.줆죨());
            }

            if (rightOffset < 0)
            {
                throw new ArgumentOutOfRangeException(b.dn.줆죽(), b.dn.줆죛());
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(b.dn.줆죴(), b.dn.줆줨());
            }

            // Subtracting the offset avoids an overflowing sum; an offset past the end makes the
            // difference negative, which also fails.
            if (left.Length - leftOffset < count)
            {
                throw new ArgumentException(b.dn.줆죺());
            }

            if (right.Length - rightOffset < count)
            {
                throw new ArgumentException(b.dn.줆줦());
            }

            return ConstantTimeEqualsCore(left, leftOffset, right, rightOffset, count) != 0;
        }

        /// <summary>
        /// Returns 1 when all count bytes match and 0 otherwise, with no early exit on a mismatch;
        /// a count of 0 returns 1.
        /// </summary>
        private static uint ConstantTimeEqualsCore(byte[] left, int leftOffset, byte[] right, int rightOffset, int count)
        {
            var difference = 0;
            for (var i = 0; i < count; i++)
            {
                // Every bit that differed at any position stays set, so difference remains 0 only
                // if all bytes are equal.
                difference |= left[leftOffset + i] ^ right[rightOffset + i];
            }

            // Maps difference to a bit without branching: 0 gives -1, which as uint shifted right
            // by 8 is 0x00FFFFFF, so the low bit is 1; any value from 1 to 255 gives 0 to 254,
            // which shifts to 0.
            return 1 & ((uint) (difference - 1) >> 8);
        }

        internal static void Clear(byte[] buffer)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(b.dn.줆줁());
            }

            ClearCore(buffer, 0, buffer.Length);
        }

        internal static void Clear(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(b.dn.줆줁());
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException(b.dn.줆죙());
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(b.dn.줆줈(), b.dn.줆죢());
            }

            // With offset and count both non-negative, a sum that overflows int turns negative and
            // becomes a huge uint, so it is rejected too; offset int.MaxValue with count 1 wraps
            // to 0x80000000 and throws.
            if ((uint) (offset + count) > (uint) buffer.Length)
            {
                throw new ArgumentException(b.dn.줆죚());
            }

            ClearCore(buffer, offset, count);
        }

        internal static void Clear(ArraySegment<byte> buffer)
        {
            if (buffer.Array == null)
            {
                throw new ArgumentNullException(b.dn.줆줊());
            }

            ClearCore(buffer.Array, buffer.Offset, buffer.Count);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearCore(byte[] buffer, int offset, int count)
        {
            Array.Clear(buffer, offset, count);
        }

        /// <summary>
        /// Overwrites the caller's own variable, since it is passed by ref; for a struct holding
        /// references only the references are cleared, not the objects.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Clear<T>(ref T value) where T : struct
        {
            value = default(T);
        }

        internal static string ToHexUpper(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            var chars = new char[data.Length * 2];
            // Two chars per byte, high nibble first; an empty array gives an empty string.
            for (int nibble, i = 0; i < data.Length; i++)
            {
                nibble = data[i] >> 4;
                // (nibble - 10) >> 31 is -1 below 10 and 0 otherwise, so -7 is added only for
                // digits: 3 gives 55+3-7=51 ('3'), 12 gives 55+12=67 ('C').
                chars[i * 2] = (char) ((55 + nibble) + (((nibble - 10) >> 31) & -7));
                nibble = data[i] & 15;
                chars[i * 2 + 1] = (char) ((55 + nibble) + (((nibble - 10) >> 31) & -7));
            }

            return new string(chars);
        }

        internal static string ToHexLower(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            var chars = new char[data.Length * 2];
            for (int nibble, i = 0; i < data.Length; i++)
            {
                nibble = data[i] >> 4;
                // Same mask with base 87 and offset -39: 3 gives 87+3-39=51 ('3'), 10 gives 97
                // ('a').
                chars[i * 2] = (char) ((87 + nibble) + (((nibble - 10) >> 31) & -39));
                nibble = data[i] & 15;
                chars[i * 2 + 1] = (char) ((87 + nibble) + (((nibble - 10) >> 31) & -39));
            }

            return new string(chars);
        }

        internal static byte[] FromHex(string hex)
        {
            if (hex == null)
            {
                return null;
            }

            if (hex.Length % 2 != 0)
            {
                throw new FormatException(b.dn.줆쥁());
            }

            var bytes = new byte[hex.Length / 2];
            for (var i = 0; i < bytes.Length; i++)
            {
                // Base 16 parsing accepts upper or lower case digits and throws FormatException on
                // any other character; an empty string yields an empty array.
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }

            return bytes;
        }

        internal static string ToBase64(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            return Convert.ToBase64String(data);
        }

        internal static byte[] FromBase64(string base64)
        {
            if (base64 == null)
            {
                return null;
            }

            return Convert.FromBase64String(base64);
        }
    }
}
