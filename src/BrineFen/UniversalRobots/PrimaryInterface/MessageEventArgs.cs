/*
 * Event data for the primary interface's message packages. Each class adds its own fields to the
 * receive date that PackageEventArgs carries. ProgramThreadsEventArgs gathers one ProgramThread
 * per reported thread.
 */
using BrineFen.UniversalRobots.Common;

namespace BrineFen.UniversalRobots.PrimaryInterface
{
    public class TextMessageEventArgs : PackageEventArgs
    {
        public string TextMessage { get; set; }
    }

    public class KeyMessageEventArgs : PackageEventArgs
    {
        public int RobotMessageCode { get; set; }
        public int RobotMessageArgument { get; set; }
        public string RobotMessageTitle { get; set; }
        public string KeyTextMessage { get; set; }
    }

    public class PopupMessageEventArgs : PackageEventArgs
    {
        public int RequestId { get; set; }
        /// <summary>
        /// RequestedTypes names only None = 0, so any other raw value shows as a bare number.
        /// </summary>
        public RequestedTypes RequestedType { get; set; }
        public bool Warning { get; set; }
        public bool Error { get; set; }
        public bool Blocking { get; set; }
        public string PopupMessageTitle { get; set; }
        public string PopupTextMessage { get; set; }
    }

    public class RequestValueMessageEventArgs : PackageEventArgs
    {
        public int RequestId { get; set; }
        public RequestedTypes RequestedType { get; set; }
        public string RequestTextMessage { get; set; }
    }

    public class RuntimeExceptionMessageEventArgs : PackageEventArgs
    {
        public int ScriptLineNumber { get; set; }
        public int ScriptColumnNumber { get; set; }
        public string RuntimeExceptionTextMessage { get; set; }
    }

    public class VersionEventArgs : PackageEventArgs
    {
        public string ProjectName { get; set; }
        public byte MajorVersion { get; set; }
        public byte MinorVersion { get; set; }
        /// <summary>
        /// The two version bytes are followed by int-wide bugfix and build numbers.
        /// </summary>
        public int BugfixVersion { get; set; }
        public int BuildNumber { get; set; }
        public string BuildDate { get; set; }
    }

    public class ProgramThread
    {
        public uint LineNumber { get; set; }
        public string LineName { get; set; }
        public string ThreadName { get; set; }
    }

    public class ProgramThreadsEventArgs : PackageEventArgs
    {
        /// <summary>
        /// There is no initializer, so Threads stays null until a decoder assigns an array.
        /// </summary>
        public ProgramThread[] Threads { get; set; }
    }
}
