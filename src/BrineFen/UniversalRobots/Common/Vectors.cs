/*
 * Fixed-size value holders. Each class creates its array once: three elements for Vector3D and six
 * for the others. The property has only a getter, so the array can't be replaced, but callers
 * write its elements in place.
 */
namespace BrineFen.UniversalRobots.Common
{
    public class Vector3D
    {
        public double[] Values { get; } = new double[3];
    }

    public class Pose
    {
        public double[] Values { get; } = new double[6];
    }

    public class CartesianCoordinates
    {
        public double[] Values { get; } = new double[6];
    }

    public class JointsDoubleValues
    {
        public double[] Values { get; } = new double[6];
    }

    public class JointsIntValues
    {
        public int[] Values { get; } = new int[6];
    }
}
