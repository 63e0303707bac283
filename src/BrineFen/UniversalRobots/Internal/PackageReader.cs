/*
 * Reads big-endian values from a BinaryReader while counting bytes consumed against a fixed
 * message length. A read that would cross that length returns the type's default and consumes
 * nothing, while a stream that ends early throws RtdeOverrunException. Remaining skips whatever is
 * left.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace BrineFen.UniversalRobots.Internal
{
    class PackageReader
    {
        BinaryReader BinaryReader;
        int MessageLength;
        int ValueReadCount;

        internal PackageReader(BinaryReader br, int messageLength)
        {
            BinaryReader = br;
            ValueReadCount = 0;
            MessageLength = messageLength;
        }

        /// <summary>
        /// Consumes and returns every unread byte of the message, or an empty array if none are
        /// left.
        /// </summary>
        internal byte[] Remaining()
        {
            if (ValueReadCount < MessageLength)
            {
                var nb = MessageLength - ValueReadCount;
                ValueReadCount = MessageLength;
                return BinaryReader.ReadBytes(nb);
            }
            else
            {
                return new byte[0];
            }
        }

        internal bool HasRemaining
        {
            get { return ValueReadCount < MessageLength; }
        }

        internal int RemainingLength
        {
            get { return MessageLength - ValueReadCount; }
        }
        
        T GenericRead<T>(int valueSize, Func<byte[], T> convert)
        {
            // Bounds check against the message: with length 10 and 8 bytes read, ReadInt32 needs 8
            // + 4 = 12 > 10, so it returns 0 and leaves the count at 8.
            if (ValueReadCount + valueSize <= MessageLength)
            {
                var buffer = BinaryReader.ReadBytes(valueSize);
                if(valueSize != buffer.Length)
                {
                    throw new RtdeOverrunException();
                }
                ValueReadCount += valueSize;
                // The wire order is big-endian; reversing gives the host order that BitConverter
                // expects.
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(buffer);
                }
                return convert(buffer);
            }
            else
            {
                return default(T);
            }
        }

        internal byte[] ReadBytes(int n)
        {
            // Clamps n into 0..RemainingLength, so a negative length reads nothing and an
            // oversized one reads only what is left.
            n = Math.Max(0, Math.Min(n, RemainingLength));
            ValueReadCount += n;
            return BinaryReader.ReadBytes(n);
        }

        internal bool ReadBool()
        {
            return GenericRead(1, x => x[0] != 0);
        }
        internal byte ReadUInt8()
        {
            return GenericRead(1, x => x[0]);
        }
        internal sbyte ReadInt8()
        {
            // Maps bytes 128..255 to -128..-1; for example 0xFF gives 255 - 256 = -1.
            return GenericRead(1, x => (sbyte)(x[0] < 128 ? x[0] : x[0] - 256));
        }
        internal uint ReadUInt32()
        {
            return GenericRead(4, x => BitConverter.ToUInt32(x, 0));
        }
        internal int ReadInt32()
        {
            return GenericRead(4, x => BitConverter.ToInt32(x, 0));
        }
        internal ulong ReadUInt64()
        {
            return GenericRead(8, x => BitConverter.ToUInt64(x, 0));
        }
        internal long ReadInt64()
        {
            return GenericRead(8, x => BitConverter.ToInt64(x, 0));
        }
        internal ushort ReadUInt16()
        {
            return GenericRead(2, x => BitConverter.ToUInt16(x, 0));
        }
        internal short ReadInt16()
        {
            return GenericRead(2, x => BitConverter.ToInt16(x, 0));
        }
        internal double ReadDouble()
        {
            return GenericRead(8, x => BitConverter.ToDouble(x, 0));
        }
        internal float ReadFloat()
        {
            return GenericRead(4, x => BitConverter.ToSingle(x, 0));
        }
        internal TimeSpan ReadTime()
        {
            // The raw Int64 is divided by 1000 before use as milliseconds, so it counts
            // microseconds: 1,500,000 becomes 1500 ms, or 1.5 seconds.
            return TimeSpan.FromMilliseconds(ReadInt64() / 1000.0);
        }
        internal string ReadString()
        {
            // An Int32 length prefix followed by that many ASCII bytes; a prefix that would cross
            // the message end reads as 0 and gives an empty string.
            int messageLenght = ReadInt32();
            return ReadString(messageLenght);
        }
        internal string ReadString(int messageLenght)
        {
            var buffer = ReadBytes(messageLenght);
            return ASCIIEncoding.ASCII.GetString(buffer);
        }
    }
}
