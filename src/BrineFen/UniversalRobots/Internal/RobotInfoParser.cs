/*
 * Decodes a robot info reply laid out as a two-byte big-endian header length, a comma-separated
 * ASCII list of three type names, then the three values packed back to back. IsRobotInfoSupported
 * gates use by controller version. TryParse walks the layout, taking field sizes from GetFieldSize
 * and values from the big-endian readers.
 */
using System;
using System.Text;
using BrineFen.UniversalRobots.Common;

namespace BrineFen.UniversalRobots.Internal
{
	internal static class RobotInfoParser
	{
		internal const string InfoFieldNames = "v1.software.version,v1.control_box.type,v1.robot_arm.tool_flange.type";

		/// <summary>
		/// Majors below 5 fail and 6 through 9 pass. Major 5 needs 5.26.3 or later, 10 needs 10.15
		/// or later, and 11 and up pass; for example 5.26.2 is false and 10.14.9 is false.
		/// </summary>
		internal static bool IsRobotInfoSupported(uint major, uint minor, uint bugfix)
		{
			bool result;
			if (major < 10U)
			{
				if (major != 5U)
				{
					result = (major > 5U);
				}
				else
				{
					result = (minor > 26U || (minor == 26U && bugfix >= 3U));
				}
			}
			else
			{
				result = (major > 10U || minor >= 15U);
			}
			return result;
		}

		/// <summary>
		/// Returns true once all three type names are known and the fields fit, even when a name
		/// does not match the expected one; that output then keeps its default. Any exception
		/// yields false.
		/// </summary>
		internal static bool TryParse(byte[] data, out string version, out ControlBoxType controlBoxType, out ToolFlangeType toolFlangeType)
		{
			version = null;
			controlBoxType = ControlBoxType.Unknown;
			toolFlangeType = ToolFlangeType.Unknown;
			try
			{
				if (data != null && data.Length >= 2)
				{
					// Bytes 0x00 and 0x1A give 26 bytes of type names, starting at index 2.
					int headerLength = data[0] << 8 | data[1];
					if (headerLength > 0 && 2 + headerLength <= data.Length)
					{
						string[] typeNames = Encoding.ASCII.GetString(data, 2, headerLength).Split(new char[] { ',' });
						if (typeNames.Length == 3)
						{
							int offset = 2 + headerLength;
							int[] fieldSizes = new int[3];
							for (int i = 0; i < 3; i++)
							{
								fieldSizes[i] = GetFieldSize(typeNames[i].Trim());
								// An unknown name has size zero, so no later offset can be found.
								if (fieldSizes[i] <= 0)
								{
									return false;
								}
							}
							int[] fieldOffsets = new int[3];
							for (int j = 0; j < 3; j++)
							{
								fieldOffsets[j] = offset;
								offset += fieldSizes[j];
							}
							// Sizes 8, 4 and 4 after a 26-byte header put the fields at offsets
							// 28, 36 and 40, so at least 44 bytes are needed.
							if (offset <= data.Length)
							{
								if (fieldSizes[0] == 8 && typeNames[0].Trim() == b.dn.죞쥁())
								{
									ulong versionValue = ReadUInt64(data, fieldOffsets[0]);
									// Keeps the top three 16-bit groups and drops the lowest, so
									// 0x0005000F0002xxxx becomes 5, 15 and 2 joined by the
									// separator string.
									version = string.Concat(new object[] { versionValue >> 48 & 65535UL, b.dn.줍줩(), versionValue >> 32 & 65535UL, b.dn.줍줩(), versionValue >> 16 & 65535UL });
								}
								if (typeNames[1].Trim() == b.dn.죞줥())
								{
									uint controlBoxValue = ReadUInt32(data, fieldOffsets[1]);
									// Only the most significant byte selects the type.
									controlBoxType = UrEnumHelper.ControlBoxTypeFromValue((int)(controlBoxValue >> 24 & 255U));
								}
								if (typeNames[2].Trim() == b.dn.죞줥())
								{
									uint toolFlangeValue = ReadUInt32(data, fieldOffsets[2]);
									toolFlangeType = UrEnumHelper.ToolFlangeTypeFromValue((int)(toolFlangeValue >> 24 & 255U));
								}
								return true;
							}
						}
					}
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Branches on length and one character first, so most names need just one full compare;
		/// null or unknown names give 0.
		/// </summary>
		private static int GetFieldSize(string typeName)
		{
			if (typeName != null)
			{
				switch (typeName.Length)
				{
					case 4:
						if (typeName == b.dn.죞줛())
						{
							return 1;
						}
						break;
					case 5:
						switch (typeName[0])
						{
							case 'I':
								if (typeName == b.dn.죞쥅())
								{
									return 4;
								}
								break;
							case 'U':
								if (typeName == b.dn.죞줰())
								{
									return 1;
								}
								break;
						}
						break;
					case 6:
						switch (typeName[4])
						{
							case '3':
								if (typeName == b.dn.죞줥())
								{
									return 4;
								}
								break;
							case '6':
								if (typeName == b.dn.죞쥁())
								{
									return 8;
								}
								break;
							case 'L':
								if (typeName == b.dn.죞줙())
								{
									return 8;
								}
								break;
						}
						break;
					case 8:
						switch (typeName[6])
						{
							case '3':
								if (typeName == b.dn.죞쥒())
								{
									return 24;
								}
								break;
							case '6':
								if (typeName == b.dn.죞줡())
								{
									return 48;
								}
								break;
						}
						break;
					case 12:
						if (typeName == b.dn.죞쥍())
						{
							return 24;
						}
						break;
					case 13:
						if (typeName == b.dn.죞죵())
						{
							return 24;
						}
						break;
				}
			}
			return 0;
		}

		/// <summary>
		/// Big-endian; the caller must ensure four bytes exist from offset.
		/// </summary>
		private static uint ReadUInt32(byte[] data, int offset)
		{
			return (uint)(data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3]);
		}

		private static ulong ReadUInt64(byte[] data, int offset)
		{
			return (ulong)ReadUInt32(data, offset) << 32 | (ulong)ReadUInt32(data, offset + 4);
		}
	}
}
