/*
 * Enums for the RTDE protocol versions, the variable types a setup item can have, and the named
 * output and input variables. RtdeTypes has no explicit values, so a member inserted in the middle
 * renumbers every later one.
 */
namespace BrineFen.UniversalRobots.Rtde
{
    public enum RtdeVersions
    {
        V1 = 1,
        V2 = 2,
    }

    public enum RtdeTypes
    {
        Bool,
        BoolArray,
        Uint8,
        Uint32,
        Int32,
        Int32Array,
        Uint64,
        Double,
        DoubleArray,
        Vector3D,
        Pose,
        CartesianCoordinates,
        JointsDoubleValues,
        JointsIntValues,
    }

    public enum RtdeOutputData
    {
        Unknown,
        Timestamp,
    }

    public enum RtdeInputData
    {
        Unknown,
    }
}
