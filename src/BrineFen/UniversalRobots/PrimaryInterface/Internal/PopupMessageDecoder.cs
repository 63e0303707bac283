using BrineFen.UniversalRobots.PrimaryInterface;

namespace BrineFen.UniversalRobots.PrimaryInterface.Internal
{
  /// <summary>
  /// Popup layout depends on RequestedType, so it has to be decoded before anything else.
  /// </summary>
  class PopupMessageDecoder : PackageDecoder<PopupMessageEventArgs>
  {
    protected internal override void Decode(PackageReader reader, PopupMessageEventArgs args)
    {
      args.RequestId = reader.ReadInt32();
      args.RequestedType = (RequestedTypes)(int)reader.ReadInt32();

      // Only plain popups carry the three flags and a title with a one-byte length, which caps the
      // title at 255.
      if (args.RequestedType == RequestedTypes.None)
      {
        args.Warning  = reader.ReadBoolean();
        args.Error    = reader.ReadBoolean();
        args.Blocking = reader.ReadBoolean();
        
        var titleLength = reader.ReadByte();
        args.PopupMessageTitle = reader.ReadString((int)titleLength);

        var messageLength = reader.ReadMessageLength();
        args.PopupTextMessage = reader.ReadString(messageLength);
      }
      else
      {
        // Input requests always block, and their single text goes into the title.
        args.Blocking = true;

        var messageLength = reader.ReadMessageLength();
        args.PopupMessageTitle = reader.ReadString(messageLength);
      }
    }
  }
}
