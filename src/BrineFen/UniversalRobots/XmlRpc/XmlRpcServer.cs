/*
 * Accepts TCP connections on a port, reads one HTTP-style request from each, parses its body as an
 * XML document naming a method and a list of parameter values, and passes these to subscribed
 * handlers, whose answer is wrapped into the XML reply. HttpServer owns the listener and a single
 * background thread that serves clients one after another. HttpRequest and HttpResponse carry the
 * parsed request and the reply bytes. XmlRpcServer builds the server, forwards the server's errors
 * to its own subscribers and turns requests into responses. Every event field is changed with a
 * lock-free compare-and-swap loop, so subscribing needs no lock.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;
using BrineFen.UniversalRobots.Internal;

namespace BrineFen.UniversalRobots.XmlRpc
{
    class XmlRpcServer
    {
        /// <summary>
        /// Read and written only through GetServer and SetServer, which lock on this instance, so a
        /// Stop racing another call sees a consistent value.
        /// </summary>
        HttpServer server;
        internal readonly int Port;
        RequestReceivedHandler requestReceived;
        ExceptionHandler exceptionRaised;

        [MethodImpl(MethodImplOptions.Synchronized)]
        HttpServer GetServer()
        {
            return server;
        }

        /// <summary>
        /// Moves the error subscription from the old server to the new one, so errors of a replaced
        /// or cleared server no longer reach this object's subscribers; removal with a fresh
        /// delegate works because delegates with the same target and method compare equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        void SetServer(HttpServer value)
        {
            if (server != null)
            {
                server.RemoveErrorOccurred(new HttpServer.ErrorHandler(RaiseException));
            }

            server = value;

            if (server != null)
            {
                server.AddErrorOccurred(new HttpServer.ErrorHandler(RaiseException));
            }
        }

        /// <summary>
        /// Creating the HttpServer starts listening and its accept thread at once, so the object is
        /// serving when the constructor returns, and a port already in use makes the constructor
        /// throw.
        /// </summary>
        internal XmlRpcServer(int port)
        {
            Port = port;
            SetServer(new HttpServer(port, new HttpServer.RequestHandler(HandleRequest)));
        }

        /// <summary>
        /// Stops the listener if there is a server, then drops the reference and its error
        /// subscription; a second call finds no server and does nothing.
        /// </summary>
        internal void Stop()
        {
            GetServer()?.Stop();
            SetServer(null);
        }

        /// <summary>
        /// True only while a server exists and still holds its listener, so a listener lost to an
        /// accept failure also gives false.
        /// </summary>
        internal bool IsRunning()
        {
            return GetServer() != null && GetServer().IsListening();
        }

        /// <summary>
        /// Lock-free subscribe: combine with the list just read, then swap it in only if the field
        /// still holds that list; if another thread changed it meanwhile, CompareExchange returns
        /// the newer list and the loop retries with it. The other add and remove methods use the
        /// same pattern.
        /// </summary>
        internal void AddRequestReceived(RequestReceivedHandler handler)
        {
            RequestReceivedHandler current = requestReceived;
            RequestReceivedHandler original;
            do
            {
                original = current;
                RequestReceivedHandler combined = (RequestReceivedHandler)Delegate.Combine(original, handler);
                current = Interlocked.CompareExchange<RequestReceivedHandler>(ref requestReceived, combined, original);
            }
            while ((object)(current) != (object)(original));
        }

        /// <summary>
        /// Removing a handler that was never added leaves the list unchanged, since Delegate.Remove
        /// then returns the list it was given.
        /// </summary>
        internal void RemoveRequestReceived(RequestReceivedHandler handler)
        {
            RequestReceivedHandler current = requestReceived;
            RequestReceivedHandler original;
            do
            {
                original = current;
                RequestReceivedHandler remaining = (RequestReceivedHandler)Delegate.Remove(original, handler);
                current = Interlocked.CompareExchange<RequestReceivedHandler>(ref requestReceived, remaining, original);
            }
            while ((object)(current) != (object)(original));
        }

        /// <summary>
        /// Parses the body as XML, reads the method name and parameter values from fixed element
        /// paths, calls the subscribers, and wraps their answer or the error message into the reply
        /// body. The status stays Ok in both cases, errors included.
        /// </summary>
        HttpResponse HandleRequest(HttpRequest request)
        {
            XElement answer = null;
            HttpResponse response = new HttpResponse(HttpStatus.Ok);
            response.GetHeaders().Add(b.dn.줍(), b.dn.줟());

            try
            {
                XDocument document;
                // DTDs are prohibited and no resolver is set, so a body carrying a DTD throws and
                // is answered by the catch below instead of being processed.
                using (XmlReader reader = XmlReader.Create(new StringReader(request.GetBody()), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    document = XDocument.Load(reader);
                }
                // A missing element on this path makes Element return null and the Value access
                // throw, which also goes to the catch.
                string methodName = document.Element(b.dn.죞()).Element(b.dn.줢()).Value;
                List<XmlRpcValue> parameters = new List<XmlRpcValue>();

                // Elements is used here rather than Element, so a request without parameters
                // yields an empty list instead of throwing.
                foreach (XElement element in document.Elements(b.dn.죞()).Elements(b.dn.죣()).Elements(b.dn.줵()).Elements(b.dn.줹()))
                {
                    // Only the first child of each parameter element is converted, and a null
                    // result is skipped, so the array passed on can be shorter than the number of
                    // parameter elements.
                    XmlRpcValue value = XmlRpcValue.FromElement(element.Elements().FirstOrDefault());

                    if (value != null)
                    {
                        parameters.Add(value);
                    }
                }

                XmlRpcEventArg eventArg = new XmlRpcEventArg(methodName, parameters.ToArray(), document, request.GetRemoteEndPoint());
                // Subscribers run synchronously on the server thread and may set Answer on the
                // shared event argument; with no subscriber or no Answer the fixed fallback text
                // is wrapped instead.
                requestReceived?.Invoke(eventArg);
                answer = XElement.Parse(b.dn.죭() + (eventArg.Answer?.ToElement()?.ToString() ?? b.dn.쥇()) + b.dn.쥎());
            }
            catch (Exception exception)
            {
                // The message is escaped so characters such as < or & cannot break the XML being
                // parsed; exceptions from parsing, from a missing element or from a subscriber all
                // land here.
                answer = XElement.Parse(b.dn.죹() + SecurityElement.Escape(exception.Message) + b.dn.죮());
            }
            finally
            {
                // Runs after either path, so the body holds the reply built by the try or by the
                // catch.
                response.SetBody(Encoding.UTF8.GetBytes(answer?.ToString()));
            }

            // Added after the body is set so the header gives its byte count, not its character
            // count: 120 ASCII characters plus one two-byte character give 122.
            response.GetHeaders().Add(b.dn.줳(), response.GetBody().Length.ToString());
            return response;
        }

        public void AddExceptionRaised(ExceptionHandler handler)
        {
            ExceptionHandler current = exceptionRaised;
            ExceptionHandler original;
            do
            {
                original = current;
                ExceptionHandler combined = (ExceptionHandler)Delegate.Combine(original, handler);
                current = Interlocked.CompareExchange<ExceptionHandler>(ref exceptionRaised, combined, original);
            }
            while ((object)(current) != (object)(original));
        }

        public void RemoveExceptionRaised(ExceptionHandler handler)
        {
            ExceptionHandler current = exceptionRaised;
            ExceptionHandler original;
            do
            {
                original = current;
                ExceptionHandler remaining = (ExceptionHandler)Delegate.Remove(original, handler);
                current = Interlocked.CompareExchange<ExceptionHandler>(ref exceptionRaised, remaining, original);
            }
            while ((object)(current) != (object)(original));
        }

        /// <summary>
        /// Target of the server's error event once SetServer subscribes it; the exception is passed
        /// on to this object's own subscribers.
        /// </summary>
        void RaiseException(Exception exception)
        {
            exceptionRaised?.Invoke(exception);
        }

        /// <summary>
        /// The constructor is private, so the four static fields are the only instances; ToBytes
        /// writes Code and Description into the status line.
        /// </summary>
        public class HttpStatus
        {
            public readonly int Code;
            public readonly string Description;

            HttpStatus(int code, string description)
            {
                Code = code;
                Description = description;
            }
            public static readonly HttpStatus SwitchingProtocols = new HttpStatus(101, b.dn.죣쥈());
            public static readonly HttpStatus Ok = new HttpStatus(200, b.dn.죣줅());
            public static readonly HttpStatus NotFound = new HttpStatus(404, b.dn.죣줮());
            public static readonly HttpStatus InternalServerError = new HttpStatus(500, b.dn.죣쥏());
        }

        public class HttpRequest
        {
            string method;
            string url;
            Dictionary<string, string> headers;
            string body;
            IPEndPoint remoteEndPoint;

            public string GetMethod()
            {
                return method;
            }

            public void SetMethod(string value)
            {
                method = value;
            }

            public string GetUrl()
            {
                return url;
            }

            public void SetUrl(string value)
            {
                url = value;
            }

            public Dictionary<string, string> GetHeaders()
            {
                return headers;
            }

            public void SetHeaders(Dictionary<string, string> value)
            {
                headers = value;
            }

            public string GetBody()
            {
                return body;
            }

            public void SetBody(string value)
            {
                body = value;
            }

            public IPEndPoint GetRemoteEndPoint()
            {
                return remoteEndPoint;
            }

            public void SetRemoteEndPoint(IPEndPoint value)
            {
                remoteEndPoint = value;
            }

            /// <summary>
            /// Private, so instances come only from Parse; they start with no headers and an empty
            /// body, so a request without a body part reports an empty string.
            /// </summary>
            HttpRequest()
            {
                this.SetHeaders(new Dictionary<string, string>());
                this.SetBody(string.Empty);
            }

            /// <summary>
            /// Returns null when the first line does not match the pattern; otherwise the method
            /// and URL are the first two space-separated tokens of that line, the lines up to the
            /// first empty one are headers, and the rest is the body.
            /// </summary>
            public static HttpRequest Parse(string text)
            {
                var lines = text.Split(new string[] { b.dn.줕() }, StringSplitOptions.None);

                if (!Regex.IsMatch(lines[0], b.dn.죣줱()))
                {
                    return null;
                }

                HttpRequest request = new HttpRequest();
                request.SetMethod(lines[0].Split(new char[] { ' ' })[0]);
                request.SetUrl(lines[0].Split(new char[] { ' ' })[1]);
                bool inBody = false;

                for (var i = 1; i <= lines.Length - 1; i++)
                {
                    // The first empty line ends the headers and the body starts with the line
                    // after it, so a request ending at that empty line keeps the empty body set by
                    // the constructor.
                    if (!inBody && lines[i].Equals(string.Empty))
                    {
                        inBody = true;
                    }
                    else if (inBody)
                    {
                        // The rest of the text, blank lines included, is the body.
                        request.SetBody(string.Join(b.dn.줕(), lines, i, lines.Length - i));
                        break;
                    }
                    else
                    {
                        // Only the first two pieces are used, so text after a second separator
                        // inside a value is dropped; a line without the separator is ignored, and
                        // a repeated header name keeps its last value.
                        var parts = lines[i].Split(new string[] { b.dn.줢줥() }, StringSplitOptions.None);

                        if (parts.Length >= 2)
                        {
                            request.GetHeaders()[parts[0]] = parts[1];
                        }
                    }
                }

                return request;
            }
        }

        public class HttpResponse
        {
            HttpStatus status;
            Dictionary<string, string> headers;
            byte[] body;

            /// <summary>
            /// An Ok response with two preset headers and a preset body, built fresh on each call
            /// so a caller may change it.
            /// </summary>
            public static HttpResponse GetDefault()
            {
                HttpResponse response = new HttpResponse(HttpStatus.Ok);
                response.GetHeaders().Add(b.dn.죣죶(), b.dn.죣죱());
                response.GetHeaders().Add(b.dn.죣줶(), b.dn.죣줫());
                response.SetBody(Encoding.UTF8.GetBytes(b.dn.죣죫()));
                return response;
            }

            public HttpStatus GetStatus()
            {
                return status;
            }

            public void SetStatus(HttpStatus value)
            {
                status = value;
            }

            public Dictionary<string, string> GetHeaders()
            {
                return headers;
            }

            public void SetHeaders(Dictionary<string, string> value)
            {
                headers = value;
            }

            public byte[] GetBody()
            {
                return body;
            }

            public void SetBody(byte[] value)
            {
                body = value;
            }

            /// <summary>
            /// Starts with empty headers and an empty body so ToBytes works even when nothing else
            /// is set.
            /// </summary>
            public HttpResponse(HttpStatus status)
            {
                this.SetStatus(status);
                this.SetHeaders(new Dictionary<string, string>());
                this.SetBody(new byte[0]);
            }

            /// <summary>
            /// The head is the status line, each header on its own line, then two separators ending
            /// the head; the body bytes follow unchanged, so a 40-byte head and a 10-byte body give
            /// 50 bytes with the body at offset 40.
            /// </summary>
            public byte[] ToBytes()
            {
                StringBuilder builder = new StringBuilder(string.Format(b.dn.죣쥌(), this.GetStatus().Code, this.GetStatus().Description));

                foreach (KeyValuePair<string, string> header in this.GetHeaders())
                {
                    builder.Append(b.dn.줕());
                    builder.Append(string.Format(b.dn.죣쥀(), header.Key, header.Value));
                }

                builder.Append(b.dn.줕());
                builder.Append(b.dn.줕());
                byte[] head = Encoding.UTF8.GetBytes(builder.ToString());
                byte[] result = new byte[head.Length + this.GetBody().Length];
                Array.Copy(head, result, head.Length);
                Array.Copy(this.GetBody(), 0, result, head.Length, this.GetBody().Length);
                return result;
            }
        }

        /// <summary>
        /// A null listener is the stopped state, checked by IsListening and by the accept loop.
        /// </summary>
        public class HttpServer
        {
            TcpListener listener;
            public RequestHandler Handler;

            public bool IsListening()
            {
                return listener != null;
            }

            ErrorHandler errorOccurred;

            public void AddErrorOccurred(ErrorHandler handler)
            {
                ErrorHandler current = errorOccurred;
                ErrorHandler original;
                do
                {
                    original = current;
                    ErrorHandler combined = (ErrorHandler)Delegate.Combine(original, handler);
                    current = Interlocked.CompareExchange<ErrorHandler>(ref errorOccurred, combined, original);
                }
                while ((object)(current) != (object)(original));
            }

            public void RemoveErrorOccurred(ErrorHandler handler)
            {
                ErrorHandler current = errorOccurred;
                ErrorHandler original;
                do
                {
                    original = current;
                    ErrorHandler remaining = (ErrorHandler)Delegate.Remove(original, handler);
                    current = Interlocked.CompareExchange<ErrorHandler>(ref errorOccurred, remaining, original);
                }
                while ((object)(current) != (object)(original));
            }

            /// <summary>
            /// Stop checks and clears the listener under this lock, so two concurrent Stop calls
            /// stop it only once.
            /// </summary>
            object syncRoot = new object();

            /// <summary>
            /// Milliseconds a client has to send its request.
            /// </summary>
            const int ClientTimeout = 10000;

            /// <summary>
            /// The listener binds on every local address and is started before the thread; the
            /// thread is a background thread, so it does not keep the process alive.
            /// </summary>
            public HttpServer(int port, RequestHandler handler)
            {
                Handler = handler;
                listener = new TcpListener(IPAddress.Any, port);
                listener.Start();
                Thread thread = new Thread(new ThreadStart(AcceptLoop));
                thread.IsBackground = true;
                thread.Start();
            }

            /// <summary>
            /// Stopping a stopped server throws inside the lock and the catch swallows it, so
            /// repeated calls have no effect; stopping the listener makes the blocked accept call
            /// fail, which ends the accept loop.
            /// </summary>
            public void Stop()
            {
                try
                {
                    lock (syncRoot)
                    {
                        if (!IsListening())
                        {
                            throw new Exception(b.dn.죣줤());
                        }

                        listener.Stop();
                        listener = null;
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Poll takes microseconds, so ClientTimeout of 10000 ms becomes 10,000,000 µs, the
            /// same 10 seconds that ReceiveTimeout sets for later reads.
            /// </summary>
            void HandleClient(TcpClient client)
            {
                NetworkStream stream = client.GetStream();
                client.ReceiveTimeout = ClientTimeout;

                // Readable with nothing to read means the client closed; not readable in time means
                // it stayed silent. Either way no request comes.
                if (!client.Client.Poll(ClientTimeout * 1000, SelectMode.SelectRead) || !stream.DataAvailable)
                {
                    return;
                }

                // Sized to what the socket has buffered at this moment, which may be only part of
                // the request.
                byte[] buffer = new byte[client.Available];
                StreamExtensions.ReadExactly(stream, buffer, 0, buffer.Length);
                var request = HttpRequest.Parse(Encoding.UTF8.GetString(buffer));
                string length;
                int missing;

                // A body that arrives in several segments is read on up to the length its header gives.
                while (request != null && request.GetHeaders().TryGetValue(b.dn.줳(), out length) && int.TryParse(length, out missing)
                    && (missing -= Encoding.UTF8.GetByteCount(request.GetBody())) > 0)
                {
                    Array.Resize(ref buffer, buffer.Length + missing);
                    StreamExtensions.ReadExactly(stream, buffer, buffer.Length - missing, missing);
                    request = HttpRequest.Parse(Encoding.UTF8.GetString(buffer));
                }

                if (request == null)
                {
                    return;
                }
                else
                {
                    // With no handler the request is read but nothing is written, and the caller
                    // then closes the connection.
                    if (Handler != null)
                    {
                        // Set before the handler runs so the handler can pass the client address
                        // on.
                        request.SetRemoteEndPoint(client.Client.RemoteEndPoint as IPEndPoint);
                        byte[] data = Handler(request).ToBytes();
                        stream.Write(data, 0, data.Length);
                        stream.Flush();
                    }
                }
            }

            /// <summary>
            /// Each client is handled and closed before the next accept, so a slow client delays
            /// all others by up to the timeouts above.
            /// </summary>
            void AcceptLoop()
            {
                while (listener != null)
                {
                    try
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        try
                        {
                            HandleClient(client);
                        }
                        catch (Exception exception)
                        {
                            // One client's failure is reported; the server goes on with the next.
                            errorOccurred?.Invoke(exception);
                        }
                        finally
                        {
                            client.Close();
                        }
                    }
                    catch (SocketException socketException) when (socketException.SocketErrorCode == SocketError.Interrupted)
                    {
                        // The interrupted accept is how Stop ends the loop, so it is not reported
                        // as an error.
                        listener = null;
                    }
                    catch (Exception exception)
                    {
                        // Any other accept failure also ends the loop and is reported through the
                        // error event.
                        listener = null;
                        errorOccurred?.Invoke(exception);
                    }
                }
            }

            public delegate void ErrorHandler(Exception exception);
            public delegate HttpResponse RequestHandler(HttpRequest request);
        }
        public delegate void ExceptionHandler(Exception exception);

        internal delegate void RequestReceivedHandler(XmlRpcEventArg eventArg);
    }
}
