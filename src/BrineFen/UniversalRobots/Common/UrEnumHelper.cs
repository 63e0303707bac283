/*
 * Turns raw integer codes into enum values and classifies the results. Each converter casts a code
 * only when it falls in an accepted range or set, and returns the enum's Unknown member otherwise.
 * The series lookup also uses the software version. Every method is static and keeps no state, so
 * they can be called in any order.
 */
namespace BrineFen.UniversalRobots.Common
{
    public static class UrEnumHelper
    {
        public static RobotModels RobotModelFromValue(int value)
        {
            // && binds tighter than ||, so codes 1–9 and 12–14 are cast; 10, 11 and anything else
            // give Unknown, e.g. 13 is cast but 11 is not.
            if (value >= 1 && value <= 9 || (value >= 12 && value <= 14))
            {
                return (RobotModels)value;
            }
            return RobotModels.Unknown;
        }
        public static RobotModes RobotModeFromValue(int value)
        {
            // The range starts at -1, so -1 and 0 are valid codes here, unlike the other
            // converters.
            if (value >= -1 && value <= 8)
            {
                return (RobotModes)value;
            }
            return RobotModes.Unknown;
        }
        public static SafetyModes SafetyModeFromValue(int value)
        {
            // Codes 1–20 plus 22 are accepted; 21 falls through to Unknown.
            if (value >= 1 && value <= 20 || (value == 22))
            {
                return (SafetyModes)value;
            }
            return SafetyModes.Unknown;
        }
        public static RobotSeries RobotSeriesFromValue(int value)
        {
            if (value >= 1 && value <= 4)
            {
                return (RobotSeries)value;
            }
            return RobotSeries.Unknown;
        }
        /// <summary>
        /// Only the major version splits most models, e.g. UR10 on major 3 gives CB3 and on major 5
        /// gives ESeries; softwareMinor is read only for the three G models.
        /// </summary>
        public static RobotSeries RobotSeriesFromModel(RobotModels model, int softwareMajor, int softwareMinor)
        {
            switch (model)
            {
                case RobotModels.UR5:
                case RobotModels.UR10:
                case RobotModels.UR3:
                    {
                        if (softwareMajor < 5) return RobotSeries.CB3;
                        return RobotSeries.ESeries;
                    }
                case RobotModels.UR16:
                    {
                        if (softwareMajor < 5) return RobotSeries.Unknown;
                        return RobotSeries.ESeries;
                    }
                case RobotModels.UR18:
                case RobotModels.UR8L:
                case RobotModels.UR20:
                case RobotModels.UR30:
                case RobotModels.UR15:
                    {
                        if (softwareMajor < 5) return RobotSeries.Unknown;
                        return RobotSeries.URSeries;
                    }
                case RobotModels.UR10G1750:
                case RobotModels.UR17G1300:
                case RobotModels.UR18G950:
                    {
                        // Traced cases: 10.15 gives GSeries, 10.14 gives Unknown, 11.0 gives
                        // GSeries, and 6.x falls through to Unknown.
                        if (softwareMajor < 5) return RobotSeries.Unknown; // Unknown but we know the robotmodel is a 'G' series
                        if (softwareMajor == 10 && softwareMinor >= 15) return RobotSeries.GSeries;
                        if (softwareMajor > 10) return RobotSeries.GSeries; // Not offical, but assuming G-model has same series from 11.x onwards
                        return RobotSeries.Unknown;
                    }
                default:
                    {
                        return RobotSeries.Unknown;
                    }
            }
        }

        public static ControlBoxType ControlBoxTypeFromValue(int value)
        {
            // Two codes map to each box type, so 1 and 5 both yield CB5, and 2 and 7 both yield
            // CB7.
            switch (value)
            {
                case 1:
                case 5:
                    return ControlBoxType.CB5;
                case 2:
                case 7:
                    return ControlBoxType.CB7;
                default:
                    return ControlBoxType.Unknown;
            }
        }
        public static ToolFlangeType ToolFlangeTypeFromValue(int value)
        {
            switch (value)
            {
                case 1:
                    return ToolFlangeType.V1;
                case 2:
                    return ToolFlangeType.V2;
                default:
                    return ToolFlangeType.Unknown;
            }
        }

        /// <summary>
        /// Only the listed stop modes count as protectively stopped; every other mode, Unknown
        /// included, returns false.
        /// </summary>
        public static bool IsProtectiveStopped(SafetyModes mode)
        {
            switch (mode)
            {
                case SafetyModes.ProtectiveStop:
                case SafetyModes.SafeguardStop:
                case SafetyModes.AutomaticModeSafeguardStop:
                case SafetyModes.SystemThreePositionEnablingStop:
                case SafetyModes.TpThreePositionEnablingStop:
                case SafetyModes.ImmiSafeguardStop:
                case SafetyModes.ProfisafeAutomaticModeSafeguardStop:
                case SafetyModes.ProfisafeSafeguardStop:
                case SafetyModes.SafetyApiSafeguardStop:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only Normal and Reduced allow execution, so every stop mode and Unknown return false.
        /// </summary>
        public static bool SafetyModeAllowsExecution(SafetyModes mode)
        {
            return mode == SafetyModes.Normal || mode == SafetyModes.Reduced;
        }
    }
}
