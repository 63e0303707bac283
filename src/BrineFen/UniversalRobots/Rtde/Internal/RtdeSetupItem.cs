using System;

namespace BrineFen.UniversalRobots.Rtde.Internal
{
    /// <summary>
    /// One variable of an RTDE input or output setup.
    /// </summary>
    public abstract class RtdeSetupItem<TData> where TData : Enum
    {
        protected RtdeSetupItem(string name, RtdeTypes type, TData data)
        {
            Name = name;
            Type = type;
            Data = data;
        }

        public string Name { get; }
        public RtdeTypes Type { get; }
        public TData Data { get; }

        /// <summary>
        /// The type's name in the protocol, as a setup reply gives it. An array type takes its
        /// element's name, since a data package carries one element for it.
        /// </summary>
        public string ProtocolType
        {
            get
            {
                switch (Type)
                {
                    case RtdeTypes.Bool:
                    case RtdeTypes.BoolArray:
                        return "BOOL";
                    case RtdeTypes.Uint8:
                        return "UINT8";
                    case RtdeTypes.Uint32:
                        return "UINT32";
                    case RtdeTypes.Uint64:
                        return "UINT64";
                    case RtdeTypes.Int32:
                    case RtdeTypes.Int32Array:
                        return "INT32";
                    case RtdeTypes.Double:
                    case RtdeTypes.DoubleArray:
                        return "DOUBLE";
                    case RtdeTypes.Vector3D:
                        return "VECTOR3D";
                    case RtdeTypes.Pose:
                    case RtdeTypes.CartesianCoordinates:
                    case RtdeTypes.JointsDoubleValues:
                        return "VECTOR6D";
                    case RtdeTypes.JointsIntValues:
                        return "VECTOR6INT32";
                    default:
                        return null;
                }
            }
        }
    }
}
