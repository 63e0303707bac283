using BrineFen.UniversalRobots.PrimaryInterface;

namespace BrineFen.UniversalRobots.PrimaryInterface.Internal
{
  /// <summary>
  /// Same header as a popup input request, but the text goes to RequestTextMessage.
  /// </summary>
  class RequestValueMessageDecoder : PackageDecoder<RequestValueMessageEventArgs>
  {
    protected internal override void Decode(PackageReader reader, RequestValueMessageEventArgs args)
    {
      args.RequestId = reader.ReadInt32();
      args.RequestedType = (RequestedTypes)(int)reader.ReadInt32();
      var messageLength = reader.ReadMessageLength();
      args.RequestTextMessage = reader.ReadString(messageLength);
    }
  }
}
