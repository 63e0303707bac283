/*
 * Event data for the primary interface's robot state sub-packages: one class per package type,
 * each a set of settable properties on top of PackageEventArgs' receive date. Per-joint data comes
 * in two shapes. JointDataPackageEventArgs holds six JointData structs behind settable properties.
 * The kinematics and configuration classes create their six per-joint objects with the object and
 * expose them read-only, so those are filled in place. MasterboardDigitalIO wraps a raw bit field
 * and answers one bit per query.
 */
using BrineFen.UniversalRobots.Common;

namespace BrineFen.UniversalRobots.PrimaryInterface
{
    public class RobotModeDataPackageEventArgs : PackageEventArgs
    {
        /// <summary>
        /// The example program writes its fields in property order: this ulong, the seven flags as
        /// bytes, the robot and control mode bytes, then the three doubles.
        /// </summary>
        public ulong Timestamp { get; set; }
        public bool PhysicalRobotConnected { get; set; }
        public bool RealRobotEnabled { get; set; }
        public bool RobotPowerOn { get; set; }
        public bool EmergencyStopped { get; set; }
        public bool ProtectiveStopped { get; set; }
        public bool ProgramRunning { get; set; }
        public bool ProgramPaused { get; set; }
        /// <summary>
        /// RobotModes counts from -2, so a raw 7 is Running and a raw 0 is Disconnected.
        /// </summary>
        public RobotModes RobotMode { get; set; }
        /// <summary>
        /// ControlModes names no member, so any value, 0 included, shows as its number.
        /// </summary>
        public ControlModes ControlMode { get; set; }
        public double TargetSpeedFraction { get; set; }
        public double SpeedScaling { get; set; }
        public double TargetSpeedFractionLimit { get; set; }
    }

    /// <summary>
    /// One joint's record; a struct, so the decoder copies it out, fills it and writes it back.
    /// </summary>
    public struct JointData
    {
        public double Position { get; set; }
        public double TargetPosition { get; set; }
        public double ActualSpeed { get; set; }
        public float Current { get; set; }
        public float Voltage { get; set; }
        public float Temperature { get; set; }
        /// <summary>
        /// JointModes names no member, so the raw mode is kept as a cast number.
        /// </summary>
        public JointModes JointMode { get; set; }
    }

    public class JointDataPackageEventArgs : PackageEventArgs
    {
        /// <summary>
        /// JointData is a struct, so the getter returns a copy. Writing args.Base.Position = x does
        /// not compile (CS1612); build a whole JointData and assign it.
        /// </summary>
        public JointData Base { get; set; }
        public JointData Shoulder { get; set; }
        public JointData Elbow { get; set; }
        public JointData Wrist1 { get; set; }
        public JointData Wrist2 { get; set; }
        public JointData Wrist3 { get; set; }
    }

    public class ToolDataPackageEventArgs : PackageEventArgs
    {
        public AnalogRanges AnalogInputRange2 { get; set; }
        public AnalogRanges AnalogInputRange3 { get; set; }
        public double AnalogInput2 { get; set; }
        public double AnalogInput3 { get; set; }
        public float ToolVoltage48V { get; set; }
        public sbyte ToolOutputVoltage { get; set; }
        public float ToolCurrent { get; set; }
        public float ToolTemperature { get; set; }
        public ToolModes ToolMode { get; set; }
    }

    /// <summary>
    /// The digital inputs or outputs of the masterboard, one bit each.
    /// </summary>
    public class MasterboardDigitalIO
    {
        /// <summary>
        /// Bit i holds input or output i. The field is set once in the constructor, so an instance
        /// never changes.
        /// </summary>
        readonly uint Bits;

        public MasterboardDigitalIO(uint bits)
        {
            Bits = bits;
        }

        public bool this[int index]
        {
            // Shift binds tighter than &, so this is (Bits >> index) & 1. For Bits 10 (binary
            // 1010), index 1 gives 5 & 1 = 1, true, and index 2 gives 2 & 1 = 0, false. C# keeps
            // only the low five bits of a uint shift count, so index 32 reads bit 0 again and
            // index -1 reads bit 31.
            get { return (Bits >> index & 1U) != 0; }
        }
    }

    public class MasterboardDataPackageEventArgs : PackageEventArgs
    {
        /// <summary>
        /// Both I/O properties are class-typed without initializers, so they are null until set.
        /// </summary>
        public MasterboardDigitalIO DigitalInputs { get; set; }
        public MasterboardDigitalIO DigitalOutputs { get; set; }
        public AnalogRanges AnalogInputRange0 { get; set; }
        public AnalogRanges AnalogInputRange1 { get; set; }
        public double AnalogInput0 { get; set; }
        public double AnalogInput1 { get; set; }
        public AnalogRanges AnalogOutputDomain0 { get; set; }
        public AnalogRanges AnalogOutputDomain1 { get; set; }
        public double AnalogOutput0 { get; set; }
        public double AnalogOutput1 { get; set; }
        public float MasterboardTemperature { get; set; }
        public float RobotVoltage48V { get; set; }
        public float RobotCurrent { get; set; }
        public float MasterIOCurrent { get; set; }
        /// <summary>
        /// This uses the empty SafetyStatus enum of this namespace, not Common's SafetyModes, so
        /// none of its values has a name.
        /// </summary>
        public SafetyStatus Safetymode { get; set; }
        public byte InReducedMode { get; set; }
        public sbyte Euromap67Installed { get; set; }
        public uint EuromapInputBits { get; set; }
        public uint EuromapOutputBits { get; set; }
        public float EuromapVoltage { get; set; }
        public float EuromapCurrent { get; set; }
        public byte OperationalModeSelectorInput { get; set; }
        public byte ThreePositionEnablingDeviceInput { get; set; }
    }

    public class CartesianInfoPackageEventArgs : PackageEventArgs
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double Rx { get; set; }
        public double Ry { get; set; }
        public double Rz { get; set; }
        public double TCPOffsetX { get; set; }
        public double TCPOffsetY { get; set; }
        public double TCPOffsetZ { get; set; }
        public double TCPOffsetRX { get; set; }
        public double TCPOffsetRY { get; set; }
        public double TCPOffsetRZ { get; set; }
    }

    public class KinematicsJointInfo
    {
        public uint Checksum { get; set; }
        public double DHtheta { get; set; }
        public double DHa { get; set; }
        public double DHd { get; set; }
        public double Dhalpha { get; set; }
    }

    public class KinematicsInfoPackageEventArgs : PackageEventArgs
    {
        /// <summary>
        /// Each joint entry is getter-only and created with the object. It is never null and can't
        /// be swapped; a decoder sets its properties in place.
        /// </summary>
        public KinematicsJointInfo Base { get; } = new KinematicsJointInfo();
        public KinematicsJointInfo Shoulder { get; } = new KinematicsJointInfo();
        public KinematicsJointInfo Elbow { get; } = new KinematicsJointInfo();
        public KinematicsJointInfo Wrist1 { get; } = new KinematicsJointInfo();
        public KinematicsJointInfo Wrist2 { get; } = new KinematicsJointInfo();
        public KinematicsJointInfo Wrist3 { get; } = new KinematicsJointInfo();
        public uint CalibrationStatus { get; set; }
    }

    public class JointConfiguration
    {
        public double JointMinLimit { get; set; }
        public double JointMaxLimit { get; set; }
        public double JointMaxSpeed { get; set; }
        public double JointMaxAcceleration { get; set; }
        public double DHa { get; set; }
        public double DHd { get; set; }
        public double DHalpha { get; set; }
        public double DHtheta { get; set; }
    }

    public class ConfigurationDataPackageEventArgs : PackageEventArgs
    {
        /// <summary>
        /// As in KinematicsInfoPackageEventArgs, the six joint configurations exist from
        /// construction and are filled in place.
        /// </summary>
        public JointConfiguration Base { get; } = new JointConfiguration();
        public JointConfiguration Shoulder { get; } = new JointConfiguration();
        public JointConfiguration Elbow { get; } = new JointConfiguration();
        public JointConfiguration Wrist1 { get; } = new JointConfiguration();
        public JointConfiguration Wrist2 { get; } = new JointConfiguration();
        public JointConfiguration Wrist3 { get; } = new JointConfiguration();
        public double VJointDefault { get; set; }
        public double AJointDefault { get; set; }
        public double VToolDefault { get; set; }
        public double AToolDefault { get; set; }
        public double EqRadius { get; set; }
        public int MasterboardVersion { get; set; }
        public ControllerBoxTypes ControllerBoxType { get; set; }
        /// <summary>
        /// This takes Common's RobotModels, so a raw 10 or 11 casts to an unnamed value.
        /// </summary>
        public RobotModels RobotType { get; set; }
        public RobotSubTypes RobotSubType { get; set; }
    }

    public class ForceModeDataPackageEventArgs : PackageEventArgs
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double Rx { get; set; }
        public double Ry { get; set; }
        public double Rz { get; set; }
        public double RobotDexterity { get; set; }
    }

    public class AdditionalInfoPackageEventArgs : PackageEventArgs
    {
        public bool FreedriveButtonPressed { get; set; }
        public bool FreedriveButtonEnabled { get; set; }
        public bool IOEnabledFreedrive { get; set; }
    }

    public class CalibrationDataPackageEventArgs : PackageEventArgs
    {
        public double Fx { get; set; }
        public double Fy { get; set; }
        public double Fz { get; set; }
        public double Frx { get; set; }
        public double Fry { get; set; }
        public double Frz { get; set; }
    }

    public class SafetyDataPackageEventArgs : PackageEventArgs
    {
        /// <summary>
        /// The package body is kept as raw bytes. It is null until assigned.
        /// </summary>
        public byte[] Data { get; set; }
    }

    public class ToolCommunicationInfoPackageEventArgs : PackageEventArgs
    {
        public bool ToolCommunicationIsEnabled { get; set; }
        public int BaudRate { get; set; }
        public int Parity { get; set; }
        public int StopBits { get; set; }
        public float RxIdleChars { get; set; }
        public float TxIdleChars { get; set; }
    }

    public class ToolModeInfoPackageEventArgs : PackageEventArgs
    {
        public OutputModes OutputMode { get; set; }
        public DigitalOutputConfigurations DigitalOutputMode0 { get; set; }
        public DigitalOutputConfigurations DigitalOutputMode1 { get; set; }
    }

    public class SingularityInfoPackageEventArgs : PackageEventArgs
    {
        public byte SingularitySeverity { get; set; }
        public byte SingularityType { get; set; }
    }
}
