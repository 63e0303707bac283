namespace BrineFen.UniversalRobots.PrimaryInterface
{
    // The decoders cast raw values into these enums and name no member of them.
    public enum JointModes { }
    public enum AnalogRanges { }
    public enum SafetyStatus { }
    public enum ControlModes { }
    public enum ToolModes { }
    public enum OutputModes { }
    public enum DigitalOutputConfigurations { }
    public enum ControllerBoxTypes { }
    public enum RobotSubTypes { }

    public enum RequestedTypes
    {
        None = 0,
    }
}
