/*
 * Decodes repeated thread entries until the package is exhausted and stores them as an array.
 */
using System.Collections.Generic;
using BrineFen.UniversalRobots.Internal;
using BrineFen.UniversalRobots.PrimaryInterface;

namespace BrineFen.UniversalRobots.PrimaryInterface.Internal
{
  class ProgramThreadsDecoder : PackageParser<ProgramThreadsEventArgs>
  {
    protected internal override void Parse(PackageReader reader, ProgramThreadsEventArgs args)
    {
      var threads = new List<ProgramThread>();

      // If no bytes remain, the loop never runs and Threads becomes an empty array.
      while (reader.HasRemaining)
      {
        var thread = new ProgramThread();

        thread.LineNumber = reader.ReadUInt32();
        // These reads pass no length, so how each string ends is left to the reader.
        thread.LineName   = reader.ReadString();
        thread.ThreadName = reader.ReadString();

        threads.Add(thread);
      }

      args.Threads = threads.ToArray();
    }
  }
}
