using System.Net;
using System.Xml.Linq;

namespace BrineFen.UniversalRobots.XmlRpc
{
    /// <summary>
    /// One XML-RPC call as the server hands it to its handlers; a handler sets Answer.
    /// </summary>
    internal class XmlRpcEventArg
    {
        internal XmlRpcEventArg(string methodName, XmlRpcValue[] parameters, XDocument document, IPEndPoint remoteEndPoint)
        {
            MethodName = methodName;
            Parameters = parameters;
            Document = document;
            RemoteEndPoint = remoteEndPoint;
        }

        internal string MethodName { get; }
        internal XmlRpcValue[] Parameters { get; }
        internal XDocument Document { get; }
        internal IPEndPoint RemoteEndPoint { get; }
        internal XmlRpcValue Answer { get; set; }
    }
}
