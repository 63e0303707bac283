using System.Globalization;
using System.Xml.Linq;

namespace BrineFen.UniversalRobots.XmlRpc
{
    /// <summary>
    /// One XML-RPC value: an int, a boolean, a double or a string.
    /// </summary>
    internal class XmlRpcValue
    {
        internal XmlRpcValue(object value)
        {
            Value = value;
        }

        internal object Value { get; }

        /// <summary>
        /// Reads the typed element inside a value element; any other element, or none, gives null.
        /// </summary>
        internal static XmlRpcValue FromElement(XElement element)
        {
            switch (element?.Name.LocalName)
            {
                case "int":
                case "i4":
                    return new XmlRpcValue(int.Parse(element.Value, CultureInfo.InvariantCulture));
                case "boolean":
                    return new XmlRpcValue(element.Value.Trim() == "1");
                case "double":
                    return new XmlRpcValue(double.Parse(element.Value, CultureInfo.InvariantCulture));
                case "string":
                    return new XmlRpcValue(element.Value);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Writes the value back as its typed element.
        /// </summary>
        internal XElement ToElement()
        {
            switch (Value)
            {
                case int number:
                    return new XElement("int", number.ToString(CultureInfo.InvariantCulture));
                case bool flag:
                    return new XElement("boolean", flag ? "1" : "0");
                case double number:
                    return new XElement("double", number.ToString("R", CultureInfo.InvariantCulture));
                default:
                    return new XElement("string", Value);
            }
        }
    }
}
