using BrineFen.UniversalRobots.Internal;
using BrineFen.UniversalRobots.PrimaryInterface;

namespace BrineFen.UniversalRobots.PrimaryInterface.Internal
{
  /// <summary>
  /// Same header as a popup input request, but the text goes to RequestTextMessage.
  /// </summary>
  class RequestValueMessageDecoder : PackageParser<RequestValueMessageEventArgs>
  {
    protected internal override void Parse(PackageReader reader, RequestValueMessageEventArgs args)
    {
      args.RequestId = reader.ReadInt32();
      args.RequestedType = (RequestedTypes)(int)reader.ReadInt32();
      var messageLength = reader.RemainingLength;
      args.RequestTextMessage = reader.ReadString(messageLength);
    }
  }
}
