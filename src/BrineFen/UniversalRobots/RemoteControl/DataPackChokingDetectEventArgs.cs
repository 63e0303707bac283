/*
 * Holds the four unsigned values parsed from one package and renders them as a single
 * comma-separated line.
 */
using System;
using BrineFen.UniversalRobots.Common;

namespace BrineFen.UniversalRobots.RemoteControl
{
    internal class DataPackChokingDetectEventArgs : PackageEventArgs
    {
        public uint ChokingDetect { get; set; }
        public uint SafetyState { get; set; }

        public uint ReverseTrigerrState { get; set; }
        public uint SafetyCode { get; set; }


        public override string ToString()
        {
            // The output follows parse order, so values 1, 0, 2 and 5 yield "1, 0, 2, 5".
            return String.Format("{0}, {1}, {2}, {3}", ChokingDetect, SafetyState, ReverseTrigerrState, SafetyCode);
        }
    }
}
