/*
 * Reads a key message: code and argument, then a title whose length comes from a one-byte prefix,
 * then the text.
 */
using BrineFen.UniversalRobots.Internal;
using BrineFen.UniversalRobots.PrimaryInterface;

namespace BrineFen.UniversalRobots.Interface.RobotMessage.FlatBuffers
{
    internal class KeyMessageDecoder : PackageParser<KeyMessageEventArgs>
    {
        protected internal override void Parse(PackageReader reader, KeyMessageEventArgs args)
        {
            args.RobotMessageCode = reader.ReadInt32();
            args.RobotMessageArgument = reader.ReadInt32();
            byte titleLength = reader.ReadUInt8();
            args.RobotMessageTitle = reader.ReadString(titleLength);
            // The text takes every remaining byte, so it has to be the last field read.
            args.KeyTextMessage = reader.ReadString(reader.RemainingLength);
        }
    }
}
