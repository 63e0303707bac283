/*
 * Decodes a popup message whose layout depends on the requested type read from its header.
 */
using BrineFen.UniversalRobots.Internal;
using BrineFen.UniversalRobots.PrimaryInterface;

namespace BrineFen.UniversalRobots.PrimaryInterface.Internal
{
  class PopupMessageDecoder : PackageParser<PopupMessageEventArgs>
  {
    protected internal override void Parse(PackageReader reader, PopupMessageEventArgs args)
    {
      args.RequestId = reader.ReadInt32();
      args.RequestedType = (RequestedTypes)reader.ReadInt32();

      // With no requested type, three flag bytes and a length-prefixed title come before the text.
      if (args.RequestedType == RequestedTypes.None)
      {
        args.Warning  = reader.ReadBool();
        args.Error    = reader.ReadBool();
        args.Blocking = reader.ReadBool();
        
        // The title length is a single byte, so the title length can be at most 255.
        var titleLength = reader.ReadUInt8();
        args.PopupMessageTitle = reader.ReadString(titleLength);

        // The text takes every byte left in the package.
        args.PopupTextMessage = reader.ReadString(reader.RemainingLength);
      }
      else
      {
        // When a value is requested, the popup is always marked blocking, and the remainder
        // becomes the title.
        args.Blocking = true;

        args.PopupMessageTitle = reader.ReadString(reader.RemainingLength);
      }
    }
  }
}
