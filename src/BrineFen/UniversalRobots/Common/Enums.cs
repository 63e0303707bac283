/*
 * Integer codes the robot reports, as enums for models, robot modes, safety modes, series, control
 * boxes and tool flanges. A member without an explicit value is one more than the member before
 * it, so UR10 is 2, UR30 is 8 and UR17G1300 is 13. RobotModels has no member for 10 or 11.
 */
namespace BrineFen.UniversalRobots.Common
{
    public enum RobotModels
    {
        Unknown = 0,
        UR5 = 1,
        UR10,
        UR3,
        UR16,
        UR18,
        UR8L,
        UR20,
        UR30,
        UR15 = 9,
        UR10G1750 = 12,
        UR17G1300,
        UR18G950 = 14,
    }

    /// <summary>
    /// Counting starts from NoController at -1, so Disconnected is 0, PowerOff 3 and Running 7.
    /// </summary>
    public enum RobotModes
    {
        Unknown = -2,
        NoController = -1,
        Disconnected,
        ConfirmSafety,
        Booting,
        PowerOff,
        PowerOn,
        Idle,
        Backdrive,
        Running,
        UpdatingFirmware = 8,
    }

    /// <summary>
    /// Members count on from Normal at 1, so SafetyApiSafeguardStop is 18 and nothing is named
    /// above it.
    /// </summary>
    public enum SafetyModes
    {
        Unknown = 0,
        Normal = 1,
        Reduced,
        ProtectiveStop,
        Recovery,
        SafeguardStop,
        SystemEmergencyStop,
        RobotEmergencyStop,
        Violation,
        Fault,
        ValidateJointId,
        UndefinedSafetyMode,
        AutomaticModeSafeguardStop,
        SystemThreePositionEnablingStop,
        TpThreePositionEnablingStop = 14,
        ImmiSafeguardStop,
        ProfisafeAutomaticModeSafeguardStop,
        ProfisafeSafeguardStop,
        SafetyApiSafeguardStop,
    }

    public enum RobotSeries
    {
        Unknown = 0,
        CB3,
        ESeries,
        URSeries,
        GSeries = 4,
    }

    public enum ControlBoxType
    {
        Unknown,
        CB5,
        CB7,
    }

    public enum ToolFlangeType
    {
        Unknown,
        V1,
        V2,
    }
}
