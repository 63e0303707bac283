/*
 * Texts for the setup reply check, each returned by its own method. The methods with {0}-style
 * placeholders are composite formats for String.Format. NotFoundType and InUseType return the type
 * names NOT_FOUND and IN_USE.
 */
using System;

namespace BrineFen.UniversalRobots.Rtde.Parsing
{
    /// <summary>
    /// The texts and markers of the setup reply check.
    /// </summary>
    static class StringTable
    {
        internal static string NoVariableTypesReceived() { return "No variable types received"; }
        internal static string NoSetupItems() { return "No setup items"; }
        /// <summary>
        /// {0} takes the item count and {1} the type count. With 3 and 2 this reads "The setup has
        /// 3 items, the reply 2 types".
        /// </summary>
        internal static string ItemCountMismatch() { return "The setup has {0} items, the reply {1} types"; }
        internal static string NotFoundType() { return "NOT_FOUND"; }
        internal static string InUseType() { return "IN_USE"; }
        internal static string TypeMismatchFormat() { return "{0}: the reply type is {1}, the item's type is {2}"; }
        /// <summary>
        /// The header ends with Environment.NewLine, so text appended after it starts on a fresh
        /// line.
        /// </summary>
        internal static string TypeMismatchHeader() { return "The reply types do not match the setup items:" + Environment.NewLine; }
        internal static string LineSeparator() { return Environment.NewLine; }
    }
}
