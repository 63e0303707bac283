/*
 * Builds package bytes for parser tests. Chained calls append values to one memory stream, and
 * Reader or Parse then flushes that stream, rewinds it and reads it back from the start. Every
 * append must come before Reader or Parse, because the writer shares the rewound stream. Parse
 * hands the parser the whole written length and the current time.
 */
using System;
using System.IO;
using System.Text;
using BrineFen.UniversalRobots.Common;
using BrineFen.UniversalRobots.Internal;

namespace BrineFen.UniversalRobots.Tests
{
    /// <summary>
    /// Writes a package big-endian with the project's BinaryWriterExtension and parses it.
    /// </summary>
    class PackageBuilder
    {
        readonly MemoryStream Stream = new MemoryStream();
        readonly BinaryWriter Writer;

        internal PackageBuilder()
        {
            Writer = new BinaryWriter(Stream);
        }

        internal PackageBuilder Doubles(params double[] values)
        {
            foreach (var value in values) BinaryWriterExtension.Write(Writer, value);
            return this;
        }

        internal PackageBuilder Floats(params float[] values)
        {
            // A float is written as its IEEE bit pattern through the big-endian int overload, so
            // its four bytes come out most significant first.
            foreach (var value in values) BinaryWriterExtension.Write(Writer, BitConverter.SingleToInt32Bits(value));
            return this;
        }

        internal PackageBuilder Ints(params int[] values)
        {
            foreach (var value in values) BinaryWriterExtension.Write(Writer, value);
            return this;
        }

        internal PackageBuilder UInts(params uint[] values)
        {
            foreach (var value in values) BinaryWriterExtension.Write(Writer, value);
            return this;
        }

        internal PackageBuilder ULong(ulong value)
        {
            BinaryWriterExtension.Write(Writer, value);
            return this;
        }

        internal PackageBuilder Bytes(params byte[] values)
        {
            Writer.Write(values);
            return this;
        }

        /// <summary>
        /// Writes ASCII bytes with no length prefix or terminator. Tests write any prefix
        /// separately with Bytes.
        /// </summary>
        internal PackageBuilder Text(string text)
        {
            Writer.Write(Encoding.ASCII.GetBytes(text));
            return this;
        }

        internal int Length
        {
            get { return (int)Stream.Length; }
        }

        internal BinaryReader Reader()
        {
            Writer.Flush();
            // Rewinding lets a reader start at the first written byte. Each call returns a new
            // reader over the same stream.
            Stream.Position = 0;
            return new BinaryReader(Stream);
        }

        internal T Parse<T>(PackageParser<T> parser) where T : PackageEventArgs
        {
            // Reader() is evaluated before Length, so the writer has been flushed by the time the
            // length is taken.
            return parser.Parse(Reader(), Length, DateTime.Now);
        }
    }
}
