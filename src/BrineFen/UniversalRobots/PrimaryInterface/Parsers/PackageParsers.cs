using BrineFen.UniversalRobots.Common;
using BrineFen.UniversalRobots.PrimaryInterface;

namespace BrineFen.UniversalRobots.PrimaryInterface.Parsers
{
    /// <summary>
    /// Decodes the robot mode package into its event data, one field per read.
    /// </summary>
    class RobotModeDataPackageParser : PackageParser<RobotModeDataPackageEventArgs>
    {
        protected internal override void Parse(PackageReader reader, RobotModeDataPackageEventArgs args)
        {
            // Fields are read strictly in wire order, so reordering, adding or removing a read
            // shifts every later field.
            args.Timestamp = reader.ReadUInt64();
            args.PhysicalRobotConnected = reader.ReadBoolean();
            args.RealRobotEnabled = reader.ReadBoolean();
            args.RobotPowerOn = reader.ReadBoolean();
            args.EmergencyStopped = reader.ReadBoolean();
            args.ProtectiveStopped = reader.ReadBoolean();
            args.ProgramRunning = reader.ReadBoolean();
            args.ProgramPaused = reader.ReadBoolean();
            args.RobotMode = (RobotModes)reader.ReadByte();
            args.ControlMode = (ControlModes)reader.ReadByte();
            args.TargetSpeedFraction = reader.ReadDouble();
            args.SpeedScaling = reader.ReadDouble();
            args.TargetSpeedFractionLimit = reader.ReadDouble();
            // The trailing byte is read and discarded so the reader ends at the package boundary;
            // its meaning is not used here.
            reader.ReadByte();
        }
    }

    class RuntimeExceptionMessageParser : PackageParser<RuntimeExceptionMessageEventArgs>
    {
        protected internal override void Parse(PackageReader reader, RuntimeExceptionMessageEventArgs args)
        {
            args.ScriptLineNumber = reader.ReadInt32();
            args.ScriptColumnNumber = reader.ReadInt32();
            // The message text takes the rest of the package, so it must follow the two position
            // fields; an empty remainder gives a message with no characters.
            args.RuntimeExceptionTextMessage = reader.ReadString(reader.GetRemainingLength());
        }
    }

    class SafetyDataPackageParser : PackageParser<SafetyDataPackageEventArgs>
    {
        protected internal override void Parse(PackageReader reader, SafetyDataPackageEventArgs args)
        {
            // Safety data is kept as raw bytes, not decoded into fields.
            args.Data = reader.ReadToEnd();
        }
    }

    class SingularityInfoPackageParser : PackageParser<SingularityInfoPackageEventArgs>
    {
        protected internal override void Parse(PackageReader reader, SingularityInfoPackageEventArgs args)
        {
            args.SingularitySeverity = reader.ReadByte();
            args.SingularityType = reader.ReadByte();
        }
    }

    class TextMessageParser : PackageParser<TextMessageEventArgs>
    {
        protected internal override void Parse(PackageReader reader, TextMessageEventArgs args)
        {
            // The whole package body is the message text, with no length prefix.
            args.TextMessage = reader.ReadString(reader.GetRemainingLength());
        }
    }

    class ToolCommunicationInfoPackageParser : PackageParser<ToolCommunicationInfoPackageEventArgs>
    {
        protected internal override void Parse(PackageReader reader, ToolCommunicationInfoPackageEventArgs args)
        {
            args.ToolCommunicationIsEnabled = reader.ReadBoolean();
            args.BaudRate = reader.ReadInt32();
            args.Parity = reader.ReadInt32();
            args.StopBits = reader.ReadInt32();
            // Idle character counts are single-precision floats, while the other settings are
            // 32-bit integers.
            args.RxIdleChars = reader.ReadSingle();
            args.TxIdleChars = reader.ReadSingle();
        }
    }

    class ToolDataPackageParser : PackageParser<ToolDataPackageEventArgs>
    {
        protected internal override void Parse(PackageReader reader, ToolDataPackageEventArgs args)
        {
            // Range codes are read as signed bytes before the cast, so a negative code on the wire
            // keeps its sign.
            args.AnalogInputRange2 = (AnalogRanges)reader.ReadSByte();
            args.AnalogInputRange3 = (AnalogRanges)reader.ReadSByte();
            args.AnalogInput2 = reader.ReadDouble();
            args.AnalogInput3 = reader.ReadDouble();
            args.ToolVoltage48V = reader.ReadSingle();
            // The tool output voltage is a signed byte, unlike the single-precision voltage and
            // current readings around it.
            args.ToolOutputVoltage = reader.ReadSByte();
            args.ToolCurrent = reader.ReadSingle();
            args.ToolTemperature = reader.ReadSingle();
            args.ToolMode = (ToolModes)reader.ReadByte();
        }
    }

    class ToolModeInfoPackageParser : PackageParser<ToolModeInfoPackageEventArgs>
    {
        protected internal override void Parse(PackageReader reader, ToolModeInfoPackageEventArgs args)
        {
            args.OutputMode = (OutputModes)reader.ReadByte();
            args.DigitalOutputMode0 = (DigitalOutputConfigurations)reader.ReadByte();
            args.DigitalOutputMode1 = (DigitalOutputConfigurations)reader.ReadByte();
        }
    }

    class VersionParser : PackageParser<VersionEventArgs>
    {
        protected internal override void Parse(PackageReader reader, VersionEventArgs args)
        {
            // The project name is length-prefixed by a single byte, so it can hold at most 255
            // bytes.
            byte projectNameLength;
            projectNameLength = reader.ReadByte();
            args.ProjectName = reader.ReadString((int)projectNameLength);
            args.MajorVersion = reader.ReadByte();
            args.MinorVersion = reader.ReadByte();
            args.BugfixVersion = reader.ReadInt32();
            args.BuildNumber = reader.ReadInt32();
            // The build date has no length prefix and takes every byte left in the package, so it
            // must stay the last read.
            args.BuildDate = reader.ReadString(reader.GetRemainingLength());
        }
    }
}
