/*
 * Event data for RTDE replies and data packages, each on top of PackageEventArgs' receive date.
 * The two setup replies pair the recipe id with VariableTypes, the type names of the reply, which
 * are the names RtdeSetupItem.ProtocolType gives.
 */
using BrineFen.UniversalRobots.Common;

namespace BrineFen.UniversalRobots.Rtde
{
    public class RtdeBasicRequestEventArgs : PackageEventArgs
    {
        public bool Accepted { get; set; }
    }

    public class RtdeControlPackageSetupInputsEventArgs : PackageEventArgs
    {
        public byte InputRecipeId { get; set; }
        public string[] VariableTypes { get; set; }
    }

    public class RtdeControlPackageSetupOutputsEventArgs : PackageEventArgs
    {
        public byte OutputRecipeId { get; set; }
        public string[] VariableTypes { get; set; }
    }

    public class RtdeDataPackageEventArgs : PackageEventArgs
    {
        /// <summary>
        /// This is a class without an initializer, so it stays null until a decoder assigns the
        /// decoded values.
        /// </summary>
        public RtdeOutputValues OutputDataValues { get; set; }
        public byte OutputRecipeId { get; set; }
        public double MeasuredFrequency { get; set; }
    }

    public class RtdeTextMessageEventArgs : PackageEventArgs
    {
        public string Message { get; set; }
        public string Source { get; set; }
        public byte WarningLevel { get; set; }
    }
}
