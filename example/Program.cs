using System;
using System.IO;
using BrineFen.UniversalRobots.Internal;
using BrineFen.UniversalRobots.PrimaryInterface.Parsers;

namespace Example
{
    /// <summary>
    /// Builds one robot mode data package, decodes it and prints the decoded fields.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            BinaryWriterExtension.Write(writer, 1234567UL);
            // Robot connected, enabled and powered on; no stop; a program running, not paused.
            writer.Write(new byte[] { 1, 1, 1, 0, 0, 1, 0 });
            // Robot mode 7 (running), control mode 0.
            writer.Write(new byte[] { 7, 0 });
            BinaryWriterExtension.Write(writer, 1.0);
            BinaryWriterExtension.Write(writer, 0.5);
            BinaryWriterExtension.Write(writer, 1.0);
            writer.Write((byte)0);
            stream.Position = 0;

            var data = new RobotModeDataPackageParser().Parse(new BinaryReader(stream), (int)stream.Length, DateTime.Now);
            foreach (var property in data.GetType().GetProperties())
            {
                Console.WriteLine("{0}: {1}", property.Name, property.GetValue(data));
            }
        }
    }
}
