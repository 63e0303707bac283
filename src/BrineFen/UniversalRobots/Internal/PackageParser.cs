using System;
using System.IO;

namespace BrineFen.UniversalRobots.Internal
{
    abstract class PackageParser<T> where T : Common.PackageEventArgs
    {
        internal T Parse(BinaryReader reader, int dataLength, DateTime receiveDate)
        {
            var t = Activator.CreateInstance<T>();
            t.ReceiveDate = receiveDate;
            var vr = new PackageReader(reader, dataLength);
            Parse(vr, t);
            // Skips any bytes the subclass left unread, so the stream stays aligned at the start
            // of the next package.
            vr.Remaining();
            return t;
        }
        protected internal abstract void Parse(PackageReader reader, T package);
    }
}
