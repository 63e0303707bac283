namespace BrineFen.UniversalRobots.Dashboard
{
    /// <summary>
    /// A dashboard server's reply to one command.
    /// </summary>
    public class CommandResponse
    {
        public bool Succeed { get; set; }
        public string Message { get; set; }
    }

    public class CommandResponse<T> : CommandResponse
    {
        public T Value { get; set; }
    }
}
