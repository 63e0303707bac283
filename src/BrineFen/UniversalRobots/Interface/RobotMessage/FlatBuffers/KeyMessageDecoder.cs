using BrineFen.UniversalRobots.Internal;
using BrineFen.UniversalRobots.PrimaryInterface;

namespace BrineFen.UniversalRobots.Interface.RobotMessage.FlatBuffers
{
    internal class KeyMessageDecoder : PackageParser<KeyMessageEventArgs>
    {
        protected internal override void Parse(PackageReader a, KeyMessageEventArgs d)
        {
            d.RobotMessageCode = a.ReadInt32();
            d.RobotMessageArgument = a.ReadInt32();
            // The title is length-prefixed by a single byte, so it holds at most 255 bytes.
            byte titleLength = a.ReadUInt8();
            d.RobotMessageTitle = a.ReadString(titleLength);
            // The text has no length field; it takes whatever remains of the packet.
            d.KeyTextMessage = a.ReadString(a.RemainingLength);
        }
    }
}
