/*
 * Fills event-argument objects from primary interface packages, with one parser class per package
 * kind. Each parser overrides Parse and reads the fields in a fixed order from a PackageReader, so
 * the order of the reads must match the byte layout of the package. Some parsers finish by taking
 * whatever payload is left as a string or as raw bytes, so those reads must stay last.
 */
using BrineFen.UniversalRobots.Common;
using BrineFen.UniversalRobots.Internal;
using BrineFen.UniversalRobots.PrimaryInterface;

namespace BrineFen.UniversalRobots.PrimaryInterface.Parsers
{
    class RobotModeDataPackageParser : PackageParser<RobotModeDataPackageEventArgs>
    {
        protected internal override void Parse(PackageReader reader, RobotModeDataPackageEventArgs args)
        {
            args.Timestamp = reader.ReadUInt64();
            args.PhysicalRobotConnected = reader.ReadBool();
            args.RealRobotEnabled = reader.ReadBool();
            args.RobotPowerOn = reader.ReadBool();
            args.EmergencyStopped = reader.ReadBool();
            args.ProtectiveStopped = reader.ReadBool();
            args.ProgramRunning = reader.ReadBool();
            args.ProgramPaused = reader.ReadBool();
            // The byte is cast straight to the enum, so a value with no named member still comes
            // through as a plain number rather than causing an error.
            args.RobotMode = (RobotModes)reader.ReadUInt8();
            args.ControlMode = (ControlModes)reader.ReadUInt8();
            args.TargetSpeedFraction = reader.ReadDouble();
            args.SpeedScaling = reader.ReadDouble();
            args.TargetSpeedFractionLimit = reader.ReadDouble();
            // This byte is read and discarded, so it moves the reader to the end of the package
            // without being stored on args.
            reader.ReadUInt8();
        }
    }

    class RuntimeExceptionMessageParser : PackageParser<RuntimeExceptionMessageEventArgs>
    {
        protected internal override void Parse(PackageReader reader, RuntimeExceptionMessageEventArgs args)
        {
            args.ScriptLineNumber = reader.ReadInt32();
            args.ScriptColumnNumber = reader.ReadInt32();
            // The message text takes every byte left after the two Int32 position fields, so
            // nothing can be read after it.
            args.RuntimeExceptionTextMessage = reader.ReadString(reader.RemainingLength);
        }
    }

    class SafetyDataPackageParser : PackageParser<SafetyDataPackageEventArgs>
    {
        protected internal override void Parse(PackageReader reader, SafetyDataPackageEventArgs args)
        {
            // The safety payload is not decoded here: the remaining bytes are handed over as they
            // are.
            args.Data = reader.Remaining();
        }
    }

    class SingularityInfoPackageParser : PackageParser<SingularityInfoPackageEventArgs>
    {
        protected internal override void Parse(PackageReader reader, SingularityInfoPackageEventArgs args)
        {
            args.SingularitySeverity = reader.ReadUInt8();
            args.SingularityType = reader.ReadUInt8();
        }
    }

    class TextMessageParser : PackageParser<TextMessageEventArgs>
    {
        protected internal override void Parse(PackageReader reader, TextMessageEventArgs args)
        {
            // The whole payload is the message text, so an empty package gives a string read with
            // length zero.
            args.TextMessage = reader.ReadString(reader.RemainingLength);
        }
    }

    class ToolCommunicationInfoPackageParser : PackageParser<ToolCommunicationInfoPackageEventArgs>
    {
        protected internal override void Parse(PackageReader reader, ToolCommunicationInfoPackageEventArgs args)
        {
            args.ToolCommunicationIsEnabled = reader.ReadBool();
            args.BaudRate = reader.ReadInt32();
            args.Parity = reader.ReadInt32();
            args.StopBits = reader.ReadInt32();
            // Unlike the three Int32 fields above, these two counts are read as floats.
            args.RxIdleChars = reader.ReadFloat();
            args.TxIdleChars = reader.ReadFloat();
        }
    }

    class ToolDataPackageParser : PackageParser<ToolDataPackageEventArgs>
    {
        protected internal override void Parse(PackageReader reader, ToolDataPackageEventArgs args)
        {
            // These ranges are read as signed bytes, while ToolMode below is read as an unsigned
            // byte.
            args.AnalogInputRange2 = (AnalogRanges)reader.ReadInt8();
            args.AnalogInputRange3 = (AnalogRanges)reader.ReadInt8();
            args.AnalogInput2 = reader.ReadDouble();
            args.AnalogInput3 = reader.ReadDouble();
            args.ToolVoltage48V = reader.ReadFloat();
            args.ToolOutputVoltage = reader.ReadInt8();
            args.ToolCurrent = reader.ReadFloat();
            args.ToolTemperature = reader.ReadFloat();
            args.ToolMode = (ToolModes)reader.ReadUInt8();
        }
    }

    class ToolModeInfoPackageParser : PackageParser<ToolModeInfoPackageEventArgs>
    {
        protected internal override void Parse(PackageReader reader, ToolModeInfoPackageEventArgs args)
        {
            args.OutputMode = (OutputModes)reader.ReadUInt8();
            args.DigitalOutputMode0 = (DigitalOutputConfigurations)reader.ReadUInt8();
            args.DigitalOutputMode1 = (DigitalOutputConfigurations)reader.ReadUInt8();
        }
    }

    class VersionParser : PackageParser<VersionEventArgs>
    {
        protected internal override void Parse(PackageReader reader, VersionEventArgs args)
        {
            // The project name is length-prefixed by a single byte, so it can be at most 255 bytes
            // long. For example, a prefix of 6 makes the next call read exactly six bytes before
            // the version numbers.
            byte projectNameLength = reader.ReadUInt8();
            args.ProjectName = reader.ReadString(projectNameLength);
            args.MajorVersion = reader.ReadUInt8();
            args.MinorVersion = reader.ReadUInt8();
            args.BugfixVersion = reader.ReadInt32();
            args.BuildNumber = reader.ReadInt32();
            // The build date takes all the bytes left after the fixed-size version fields, so it
            // has no length prefix of its own.
            args.BuildDate = reader.ReadString(reader.RemainingLength);
        }
    }
}
