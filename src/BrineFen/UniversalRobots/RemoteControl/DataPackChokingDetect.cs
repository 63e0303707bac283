/*
 * Reads one package as four consecutive unsigned 32-bit values and stores them on the event args,
 * in the same order as the args' properties.
 */
using BrineFen.UniversalRobots.RemoteControl;
using BrineFen.UniversalRobots.Common;
using BrineFen.UniversalRobots.Internal;

namespace BrineFen.UniversalRobots.RemoteControl
{
    internal class DataPackChokingDetect : PackageParser<DataPackChokingDetectEventArgs>
    {
        protected internal override void Parse(PackageReader reader, DataPackChokingDetectEventArgs args)
        {
            // The read order fixes which package field lands in which property, so swapping these
            // lines silently mislabels the values.
            args.ChokingDetect = reader.ReadUInt32();
            args.SafetyState = reader.ReadUInt32();
            args.ReverseTrigerrState = reader.ReadUInt32();
            args.SafetyCode = reader.ReadUInt32();
        }
    }
}
