/*
 * Holds one value per output setup item, keyed by the item object itself. SetValue overwrites any
 * earlier value for that item.
 */
using System.Collections.Generic;

namespace BrineFen.UniversalRobots.Rtde
{
    /// <summary>
    /// The latest value of each output setup item.
    /// </summary>
    public class RtdeOutputValues
    {
        /// <summary>
        /// RtdeSetupItem doesn't override Equals or GetHashCode, so keys compare by reference: two
        /// items with the same name are different keys.
        /// </summary>
        readonly Dictionary<RtdeOutputSetupItem, object> Values = new Dictionary<RtdeOutputSetupItem, object>();

        internal void SetValue(RtdeOutputSetupItem item, object value)
        {
            Values[item] = value;
        }

        public object GetValue(RtdeOutputSetupItem item)
        {
            object value;
            // TryGetValue leaves value null when there is no entry, so an item never set and one
            // set to null both give null.
            Values.TryGetValue(item, out value);
            return value;
        }
    }
}
