using System.Collections.Generic;
using BrineFen.UniversalRobots.PrimaryInterface;

namespace BrineFen.UniversalRobots.PrimaryInterface.Internal
{
  /// <summary>
  /// Reads thread records until the package is exhausted, so zero threads yields an empty array
  /// rather than null.
  /// </summary>
  class ProgramThreadsDecoder : PackageDecoder<ProgramThreadsEventArgs>
  {
    protected internal override void Decode(PackageReader reader, ProgramThreadsEventArgs args)
    {
      var localList = new List<ProgramThread>();

      while (reader.CanRead())
      {
        var thread = new ProgramThread();

        thread.LineNumber = reader.ReadUInt32();
        // Both names use the reader's own length handling; these two reads must stay in this
        // order.
        thread.LineName   = reader.ReadString();
        thread.ThreadName = reader.ReadString();

        localList.Add(thread);
      }

      args.Threads = localList.ToArray();
    }
  }
}
