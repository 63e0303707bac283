namespace BrineFen.UniversalRobots.Rest
{
    /// <summary>
    /// A REST interface's reply to one request.
    /// </summary>
    public class RestApiResponse
    {
        public bool Succeed { get; set; }
        public string Message { get; set; }
    }

    public class RestApiResponse<T> : RestApiResponse
    {
        public T Value { get; set; }
    }
}
