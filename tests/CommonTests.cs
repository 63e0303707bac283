/*
 * xUnit tests for shared helpers: the XML-RPC server and value codec, the robot info version check
 * and parser, the enum mappings, the dashboard and REST reply wrappers, program info equality, the
 * lazy enumerators and the flag check. Each Theory runs once per InlineData row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;
using BrineFen.UniversalRobots.Common;
using BrineFen.UniversalRobots.Dashboard;
using BrineFen.UniversalRobots.Internal;
using BrineFen.UniversalRobots.Rest;
using BrineFen.UniversalRobots.XmlRpc;
using Xunit;

namespace BrineFen.UniversalRobots.Tests
{
    public class CommonTests
    {
        [Fact]
        public void XmlRpcServerStartsAndStops()
        {
            // Port 0 lets the operating system choose a free port. The test reads the number back
            // and stops the listener so the server can bind that port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var server = new XmlRpcServer(port);
            // The server is expected to be running as soon as its constructor returns, without a
            // separate start call.
            Assert.True(server.IsRunning());

            // A client that closes at once must not hold up the next one.
            new TcpClient("localhost", port).Close();
            using (var client = new TcpClient("localhost", port))
            {
                // Five seconds bounds the read below. If the server never answers, the read throws
                // and the test fails instead of hanging.
                client.ReceiveTimeout = 5000;
                client.GetStream().Write(Encoding.ASCII.GetBytes("GET / HTTP/1.1\r\n\r\n"));
                // Read returns 1 if the server sent a byte and 0 if it closed the connection.
                // Either passes; what counts is that this second client is served after the first
                // one dropped.
                Assert.InRange(client.GetStream().Read(new byte[1], 0, 1), 0, 1);
            }

            server.Stop();
            Assert.False(server.IsRunning());
        }

        /// <summary>
        /// Each row is parsed, checked, written back with ToElement and parsed again, so it also
        /// checks that the round trip keeps type and value. The i4 row comes back as an int
        /// element, and 2.5 is written with the "R" format.
        /// </summary>
        [Theory]
        [InlineData("<int>5</int>", 5)]
        [InlineData("<i4>-5</i4>", -5)]
        [InlineData("<boolean>1</boolean>", true)]
        [InlineData("<double>2.5</double>", 2.5)]
        [InlineData("<string>text</string>", "text")]
        public void XmlRpcValueReadsAndWritesItsType(string xml, object expected)
        {
            var value = XmlRpcValue.FromElement(XElement.Parse(xml));
            Assert.Equal(expected, value.Value);
            Assert.Equal(expected, XmlRpcValue.FromElement(value.ToElement()).Value);
        }

        [Fact]
        public void XmlRpcValueSkipsAnUnknownElement()
        {
            // base64 is not one of the four handled names, so it reaches the default case. A null
            // element gets there through the null-conditional Name access.
            Assert.Null(XmlRpcValue.FromElement(XElement.Parse("<base64>AA==</base64>")));
            Assert.Null(XmlRpcValue.FromElement(null));
        }

        /// <summary>
        /// The rows place the support boundaries between 5.26.2 and 5.26.3 and between 10.14.9 and
        /// 10.15.0. 4.99.99 is expected unsupported, and 6.0.0 and 11.0.0 supported.
        /// </summary>
        [Theory]
        [InlineData(4u, 99u, 99u, false)]
        [InlineData(5u, 26u, 2u, false)]
        [InlineData(5u, 26u, 3u, true)]
        [InlineData(6u, 0u, 0u, true)]
        [InlineData(10u, 14u, 9u, false)]
        [InlineData(10u, 15u, 0u, true)]
        [InlineData(11u, 0u, 0u, true)]
        public void RobotInfoSupportFollowsTheVersion(uint major, uint minor, uint bugfix, bool supported)
        {
            Assert.Equal(supported, RobotInfoParser.IsRobotInfoSupported(major, minor, bugfix));
        }

        [Theory]
        [InlineData(new byte[] { 0 })]
        [InlineData(new byte[] { 0, 9, 65, 66 })]
        [InlineData(new byte[] { 0, 5, 65, 44, 66, 44, 67, 0, 0, 0, 0 })]
        public void RobotInfoTryParseFails(byte[] data)
        {
            string version;
            ControlBoxType controlBox;
            ToolFlangeType toolFlange;
            // Every row must fail, and a failure must leave version null and the control box
            // Unknown. The tool flange value is not checked.
            Assert.False(RobotInfoParser.TryParse(data, out version, out controlBox, out toolFlange));
            Assert.Null(version);
            Assert.Equal(ControlBoxType.Unknown, controlBox);
        }

        [Fact]
        public void EnumHelperRangesAndRules()
        {
            // 10 and 11 fall in RobotModels' gap and 15 lies past its last member, so all three
            // give Unknown. 9, 12 and 14 give their explicitly numbered members.
            Assert.Equal(new[] { RobotModels.Unknown, RobotModels.UR5, RobotModels.UR15, RobotModels.Unknown, RobotModels.Unknown, RobotModels.UR10G1750, RobotModels.UR18G950, RobotModels.Unknown },
                new[] { 0, 1, 9, 10, 11, 12, 14, 15 }.Select(UrEnumHelper.RobotModelFromValue));
            // -2 and -1 are members and map to themselves. 9 is past UpdatingFirmware and gives
            // Unknown.
            Assert.Equal(new[] { RobotModes.Unknown, RobotModes.NoController, RobotModes.UpdatingFirmware, RobotModes.Unknown },
                new[] { -2, -1, 8, 9 }.Select(UrEnumHelper.RobotModeFromValue));
            // Here 20 and 22 are expected to come back as unnamed casts while 21 and 23 give
            // Unknown. This mapping is not a plain check for a named member.
            Assert.Equal(new[] { SafetyModes.Unknown, SafetyModes.Normal, SafetyModes.SafetyApiSafeguardStop, (SafetyModes)20, SafetyModes.Unknown, (SafetyModes)22, SafetyModes.Unknown },
                new[] { 0, 1, 18, 20, 21, 22, 23 }.Select(UrEnumHelper.SafetyModeFromValue));
            Assert.Equal(new[] { RobotSeries.Unknown, RobotSeries.CB3, RobotSeries.GSeries, RobotSeries.Unknown },
                new[] { 0, 1, 4, 5 }.Select(UrEnumHelper.RobotSeriesFromValue));
            // Both 1 and 5 give CB5, both 2 and 7 give CB7, and 3 gives Unknown.
            Assert.Equal(new[] { ControlBoxType.CB5, ControlBoxType.CB5, ControlBoxType.CB7, ControlBoxType.CB7, ControlBoxType.Unknown },
                new[] { 1, 5, 2, 7, 3 }.Select(UrEnumHelper.ControlBoxTypeFromValue));
            Assert.Equal(new[] { ToolFlangeType.Unknown, ToolFlangeType.V1, ToolFlangeType.V2 },
                new[] { 0, 1, 2 }.Select(UrEnumHelper.ToolFlangeTypeFromValue));

            // ProfisafeSafeguardStop counts as a protective stop and Fault does not. Reduced
            // allows execution and Recovery does not.
            Assert.True(UrEnumHelper.IsProtectiveStopped(SafetyModes.ProfisafeSafeguardStop));
            Assert.False(UrEnumHelper.IsProtectiveStopped(SafetyModes.Fault));
            Assert.True(UrEnumHelper.SafetyModeAllowsExecution(SafetyModes.Reduced));
            Assert.False(UrEnumHelper.SafetyModeAllowsExecution(SafetyModes.Recovery));
        }

        /// <summary>
        /// The series depends on the version as well as the model. UR16 is expected Unknown on
        /// major 3 and ESeries on 5. UR17G1300 is expected Unknown at 4.0 and 10.14 and GSeries at
        /// 10.15 and 11.0. The Unknown model stays Unknown.
        /// </summary>
        [Theory]
        [InlineData(RobotModels.UR5, 3, 0, RobotSeries.CB3)]
        [InlineData(RobotModels.UR3, 5, 0, RobotSeries.ESeries)]
        [InlineData(RobotModels.UR16, 3, 0, RobotSeries.Unknown)]
        [InlineData(RobotModels.UR16, 5, 0, RobotSeries.ESeries)]
        [InlineData(RobotModels.UR30, 5, 0, RobotSeries.URSeries)]
        [InlineData(RobotModels.UR17G1300, 4, 0, RobotSeries.Unknown)]
        [InlineData(RobotModels.UR17G1300, 10, 14, RobotSeries.Unknown)]
        [InlineData(RobotModels.UR17G1300, 10, 15, RobotSeries.GSeries)]
        [InlineData(RobotModels.UR17G1300, 11, 0, RobotSeries.GSeries)]
        [InlineData(RobotModels.Unknown, 10, 0, RobotSeries.Unknown)]
        public void SeriesFromModelAndVersion(RobotModels model, int major, int minor, RobotSeries series)
        {
            Assert.Equal(series, UrEnumHelper.RobotSeriesFromModel(model, major, minor));
        }

        [Fact]
        public void DashboardResponsesWrapEachReply()
        {
            // Dashboard and REST replies wrap into the same RobotDashboardResponse type. Equal
            // Succeed and Message give equal wrappers with equal hash codes, whatever the source.
            var dashboard = RobotDashboardResponse.FromDashboardResponse(new CommandResponse { Succeed = true, Message = "ok" });
            var dashboardValue = RobotDashboardResponse.FromDashboardResponse(new CommandResponse<int> { Succeed = true, Message = "ok", Value = 3 });
            var rest = RobotDashboardResponse.FromDashboardResponse(new RestApiResponse { Succeed = true, Message = "ok" });
            var restValue = RobotDashboardResponse.FromDashboardResponse(new RestApiResponse<int> { Succeed = true, Message = "ok", Value = 3 });

            Assert.Equal(dashboard, rest);
            Assert.Equal(dashboard.GetHashCode(), rest.GetHashCode());
            Assert.Equal(dashboardValue, restValue);
            // ToString gives the Value, here "3", for a successful reply. The last assert shows it
            // gives the Message for a failed one.
            Assert.Equal("3", restValue.ToString());
            // A wrapper with a value and one without are unequal in both directions, even when the
            // valued one is cast to the base type.
            Assert.NotEqual(dashboard, dashboardValue);
            Assert.NotEqual((RobotDashboardResponse)dashboardValue, dashboard);
            Assert.Equal("failed", new RobotDashboardResponse<int> { Succeed = false, Message = "failed", Value = 3 }.ToString());
        }

        [Fact]
        public void RestProgramInfoEquality()
        {
            var first = new RestProgramInfo { Name = "a", Description = "d", CreatedDate = 1 };
            var second = new RestProgramInfo { Name = "a", Description = "d", CreatedDate = 1 };
            // Equality and hash code follow the field values, and changing only Description breaks
            // equality, so Description takes part in the comparison.
            Assert.Equal(first, second);
            Assert.Equal(first.GetHashCode(), second.GetHashCode());
            second.Description = "other";
            Assert.NotEqual(first, second);
        }

        [Fact]
        public void LazyEnumeratorPullsEachSourceItemOnce()
        {
            var pulled = new List<int>();
            // The Select logs each item it pulls from the source. The trace: first.MoveNext pulls
            // 1; second's first MoveNext reuses the buffered 1 without a pull; its second MoveNext
            // pulls 2; Count pulls the remaining 3. So pulled ends as 1, 2, 3, each exactly once.
            var lazy = new LazyEnumerator<int>(Enumerable.Range(1, 3).Select(i => { pulled.Add(i); return i; }));
            var first = lazy.GetEnumerator();
            var second = lazy.GetEnumerator();
            first.MoveNext();
            second.MoveNext();
            second.MoveNext();
            Assert.Equal(1, first.Current);
            Assert.Equal(2, second.Current);
            Assert.Equal(3, lazy.Count);
            Assert.Equal(new[] { 1, 2, 3 }, pulled);
        }

        [Fact]
        public void LazyEnumerableEnumeratesAsAPlainEnumerable()
        {
            // Cast<object> goes through the non-generic IEnumerable, so this checks that path
            // yields the same items in order.
            Assert.Equal(new object[] { 1, 2 }, new LazyEnumerable<int>(new[] { 1, 2 }).Cast<object>());
        }

        [Fact]
        public void FlagTest()
        {
            // As with Enum.HasFlag, an empty flag counts as present. A combined flag counts only
            // when all its bits are set, so Class alone lacks Class | Enum.
            Assert.True(AttributeTargets.Class.HasTheFlag((AttributeTargets)0));
            Assert.True((AttributeTargets.Class | AttributeTargets.Enum).HasTheFlag(AttributeTargets.Enum));
            Assert.False(AttributeTargets.Class.HasTheFlag(AttributeTargets.Class | AttributeTargets.Enum));
        }
    }
}
