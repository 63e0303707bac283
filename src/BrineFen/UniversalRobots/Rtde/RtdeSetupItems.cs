/*
 * Setup items for the two directions. Each class only fixes the enum that names its variable,
 * RtdeOutputData or RtdeInputData, and passes name, type and data to RtdeSetupItem.
 */
using BrineFen.UniversalRobots.Rtde.Internal;

namespace BrineFen.UniversalRobots.Rtde
{
    public class RtdeOutputSetupItem : RtdeSetupItem<RtdeOutputData>
    {
        public RtdeOutputSetupItem(string name, RtdeTypes type, RtdeOutputData data) : base(name, type, data)
        {
        }
    }

    public class RtdeInputSetupItem : RtdeSetupItem<RtdeInputData>
    {
        public RtdeInputSetupItem(string name, RtdeTypes type, RtdeInputData data) : base(name, type, data)
        {
        }
    }
}
