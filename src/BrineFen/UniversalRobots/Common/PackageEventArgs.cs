using System;

namespace BrineFen.UniversalRobots.Common
{
    /// <summary>
    /// Base of every decoded package's event data.
    /// </summary>
    public class PackageEventArgs : EventArgs
    {
        public DateTime ReceiveDate { get; set; }
    }
}
