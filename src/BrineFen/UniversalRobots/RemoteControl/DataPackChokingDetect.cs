using BrineFen.UniversalRobots.RemoteControl;
using BrineFen.UniversalRobots.TinyClientNet;
using BrineFen.UniversalRobots.Common;

namespace BrineFen.UniversalRobots.RemoteControl
{
    internal class DataPackChokingDetect : DataPackage<DataPackChokingDetectEventArgs>
    {
        /// <summary>
        /// The four reads must stay in this order, since each consumes the next unsigned value from
        /// the stream.
        /// </summary>
        protected internal override void GetData(ByteStore r, DataPackChokingDetectEventArgs args)
        {
            // First value read: the detection flag.
            args.ChokingDetect = r.ReadUInt();
            args.SafetyState = r.ReadUInt();
            args.ReverseTrigerrState = r.ReadUInt();
            args.SafetyCode = r.ReadUInt();
        }
    }
}
