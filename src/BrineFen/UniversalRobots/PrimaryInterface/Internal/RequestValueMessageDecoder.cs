/*
 * Decodes a request-value message: an id and a type, followed by the text.
 */
using BrineFen.UniversalRobots.Internal;
using BrineFen.UniversalRobots.PrimaryInterface;

namespace BrineFen.UniversalRobots.PrimaryInterface.Internal
{
  class RequestValueMessageDecoder : PackageParser<RequestValueMessageEventArgs>
  {
    protected internal override void Parse(PackageReader reader, RequestValueMessageEventArgs args)
    {
      args.RequestId = reader.ReadInt32();
      args.RequestedType = (RequestedTypes)reader.ReadInt32();
      // The text consumes all bytes after the two Int32 header fields.
      args.RequestTextMessage = reader.ReadString(reader.RemainingLength);
    }
  }
}
