using System;
using System.IO;

namespace BrineFen.UniversalRobots.Internal
{
	/// <summary>
	/// Extension methods to read from a stream
	/// </summary>
	static class StreamExtensions
	{
		/// <summary>
		/// Read exactly the requested number of bytes from stream
		/// </summary>
		/// <param name="stream">Stream</param>
		/// <param name="buffer">Buffer</param>
		/// <param name="offset">Offset</param>
		/// <param name="count">Bytes count</param>
		internal static void ReadExactly(this Stream stream, byte[] buffer, int offset, int count)
		{
			int total = 0;
			// Read may return fewer bytes than asked; loop until count is reached. A count of zero
			// reads nothing.
			while (total < count)
			{
				int read = stream.Read(buffer, offset + total, count - total);
				// Zero means the stream ended early, so partial data is reported as an error
				// rather than returned.
				if (read == 0)
				{
					throw new EndOfStreamException(b.dn.죣줏());
				}
				total += read;
			}
		}

		/// <summary>
		/// Read exactly the requested number of bytes from reader
		/// </summary>
		/// <param name="stream">Reader</param>
		/// <param name="buffer">Buffer</param>
		/// <param name="offset">Offset</param>
		/// <param name="count">Bytes count</param>
		internal static void ReadExactly(this BinaryReader stream, byte[] buffer, int offset, int count)
		{
			int total = 0;
			while (total < count)
			{
				// Same loop for BinaryReader, whose Read may also return short counts.
				int read = stream.Read(buffer, offset + total, count - total);
				if (read == 0)
				{
					throw new EndOfStreamException(b.dn.죣줏());
				}
				total += read;
			}
		}
	}
}
