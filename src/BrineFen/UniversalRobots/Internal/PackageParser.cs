/*
 * Builds a T from one package of dataLength bytes: a subclass fills its fields, then Remaining
 * skips any unread bytes so the stream is left at the next package.
 */
using System;
using System.IO;

namespace BrineFen.UniversalRobots.Internal
{
    abstract class PackageParser<T> where T : Common.PackageEventArgs
    {
        internal T Parse(BinaryReader reader, int dataLength, DateTime receiveDate)
        {
            var package = Activator.CreateInstance<T>();
            package.ReceiveDate = receiveDate;
            var packageReader = new PackageReader(reader, dataLength);
            Parse(packageReader, package);
            packageReader.Remaining();
            return package;
        }
        protected internal abstract void Parse(PackageReader reader, T package);
    }
}
