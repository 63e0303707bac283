/*
 * Fills a text message event from a package: a length-prefixed message, then a length-prefixed
 * source, then a one-byte warning level, read in that fixed order.
 */
using BrineFen.UniversalRobots.Common;
using BrineFen.UniversalRobots.Rtde;

namespace BrineFen.UniversalRobots.Internal
{
	internal class TextMessageDecoder : PackageParser<RtdeTextMessageEventArgs>
	{
		protected internal override void Parse(PackageReader reader, RtdeTextMessageEventArgs args)
		{
			int length = reader.ReadUInt8();
			args.Message = reader.ReadString(length);
			length = reader.ReadUInt8();
			args.Source = reader.ReadString(length);
			args.WarningLevel = reader.ReadUInt8();
		}
	}
}
