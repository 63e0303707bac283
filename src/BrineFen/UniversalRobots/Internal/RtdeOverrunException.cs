using System;

namespace BrineFen.UniversalRobots.Internal
{
    /// <summary>
    /// Thrown by PackageReader when the stream ends inside a value.
    /// </summary>
    class RtdeOverrunException : Exception
    {
    }
}
