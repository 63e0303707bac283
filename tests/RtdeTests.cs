/*
 * Tests the RTDE parsers. Setup replies are checked against the requested items, and a data
 * package is spread into an output-values store keyed by item. Parser state carries from one
 * package to the next for the measured frequency. A version 2 package starts with a recipe id
 * byte, while the packages built here for version 1 and for an unset version begin directly with
 * their payload.
 */
using System;
using BrineFen.UniversalRobots.Common;
using BrineFen.UniversalRobots.Internal;
using BrineFen.UniversalRobots.RemoteControl;
using BrineFen.UniversalRobots.Rtde;
using BrineFen.UniversalRobots.Rtde.Parsing;
using Xunit;

namespace BrineFen.UniversalRobots.Tests
{
    public class RtdeTests
    {
        static RtdeOutputSetupItem Output(string name, RtdeTypes type)
        {
            return new RtdeOutputSetupItem(name, type, RtdeOutputData.Unknown);
        }

        [Fact]
        public void SetupRepliesAndBasicRequest()
        {
            var outputs = new RtdeSetupOutputsParser
            {
                Version = RtdeVersions.V2,
                OutputSetupItems = new[] { Output("a", RtdeTypes.DoubleArray), Output("b", RtdeTypes.JointsDoubleValues) },
            };
            // Recipe id 3 comes first, then the comma-separated type names in request order.
            // DoubleArray is accepted against DOUBLE, and JointsDoubleValues against VECTOR6D.
            var reply = new PackageBuilder().Bytes(3).Text("DOUBLE,VECTOR6D").Parse(outputs);
            Assert.Equal(3, reply.OutputRecipeId);
            Assert.Equal(new[] { "DOUBLE", "VECTOR6D" }, reply.VariableTypes);

            var inputs = new RtdeSetupInputsParser
            {
                InputSetupItems = new[]
                {
                    new RtdeInputSetupItem("c", RtdeTypes.JointsIntValues, RtdeInputData.Unknown),
                    new RtdeInputSetupItem("d", RtdeTypes.Uint32, RtdeInputData.Unknown),
                },
            };
            // For input setup, NOT_FOUND against a Uint32 item is returned as it stands, without
            // an exception.
            var inputReply = new PackageBuilder().Bytes(1).Text("VECTOR6INT32,NOT_FOUND").Parse(inputs);
            Assert.Equal(1, inputReply.InputRecipeId);
            Assert.Equal(new[] { "VECTOR6INT32", "NOT_FOUND" }, inputReply.VariableTypes);

            // A byte of 2 counts as accepted, so the check is not for exactly 1. A byte of 0 is
            // refused.
            Assert.True(new PackageBuilder().Bytes(2).Parse(new RtdeBasicRequestParser()).Accepted);
            Assert.False(new PackageBuilder().Bytes(0).Parse(new RtdeBasicRequestParser()).Accepted);
        }

        [Fact]
        public void V1SetupReplyCarriesNoRecipeId()
        {
            var parser = new RtdeSetupOutputsParser { Version = RtdeVersions.V1, OutputSetupItems = new[] { Output("a", RtdeTypes.Uint8) } };
            var reply = new PackageBuilder().Text("UINT8").Parse(parser);
            // V1 has no recipe id byte, so OutputRecipeId keeps its default of 0.
            Assert.Equal(0, reply.OutputRecipeId);
            Assert.Equal(new[] { "UINT8" }, reply.VariableTypes);
        }

        [Fact]
        public void TypeMismatchNamesEveryWrongItem()
        {
            var parser = new RtdeSetupOutputsParser
            {
                OutputSetupItems = new[] { Output("first", RtdeTypes.Double), Output("second", RtdeTypes.Pose), Output("third", RtdeTypes.Bool) },
            };
            // Double against INT32 and Bool against UINT64 mismatch, while Pose against VECTOR6D
            // fits. Only the first and third names therefore appear in the message, and the
            // exception is of the plain Exception type.
            var error = Assert.Throws<Exception>(() => new PackageBuilder().Text("INT32,VECTOR6D,UINT64").Parse(parser));
            Assert.Contains("first", error.Message);
            Assert.DoesNotContain("second", error.Message);
            Assert.Contains("third", error.Message);
        }

        [Fact]
        public void CountMismatchThrows()
        {
            var parser = new RtdeSetupOutputsParser { OutputSetupItems = new[] { Output("a", RtdeTypes.Double), Output("b", RtdeTypes.Double) } };
            // A reply with one type for two requested items is rejected, even though that one type
            // matches.
            Assert.Throws<Exception>(() => new PackageBuilder().Text("DOUBLE").Parse(parser));
        }

        [Fact]
        public void TextMessage()
        {
            // The message and the source each have a one-byte length prefix, and the final byte is
            // the warning level.
            var data = new PackageBuilder().Bytes(5).Text("hello").Bytes(3).Text("src").Bytes(2).Parse(new TextMessageDecoder());
            Assert.Equal("hello", data.Message);
            Assert.Equal("src", data.Source);
            Assert.Equal(2, data.WarningLevel);
        }

        [Fact]
        public void DataPackageLandsEachValueByItsType()
        {
            var items = new[]
            {
                Output("bool", RtdeTypes.Bool), Output("uint64", RtdeTypes.Uint64), Output("double", RtdeTypes.Double),
                Output("pose", RtdeTypes.Pose), Output("ints", RtdeTypes.JointsIntValues),
            };
            var values = new RtdeOutputValues();
            var parser = new RtdeDataPackageParser { Version = RtdeVersions.V2, OutputSetupItems = items, OutputValues = values };
            // After recipe id 7 come the bool as one byte, an 8-byte uint64, a double, six pose
            // doubles and six ints. The values go into the supplied store, and the result returns
            // that same instance.
            var data = new PackageBuilder().Bytes(7, 1).ULong(5).Doubles(2.5).Doubles(1, 2, 3, 4, 5, 6).Ints(-1, -2, -3, -4, -5, -6)
                .Parse(parser);
            Assert.Equal(7, data.OutputRecipeId);
            Assert.Same(values, data.OutputDataValues);
            Assert.Equal(true, values.GetValue(items[0]));
            Assert.Equal(5UL, values.GetValue(items[1]));
            Assert.Equal(2.5, values.GetValue(items[2]));
            Assert.Equal(new double[] { 1, 2, 3, 4, 5, 6 }, ((Pose)values.GetValue(items[3])).Values);
            Assert.Equal(new[] { -1, -2, -3, -4, -5, -6 }, ((JointsIntValues)values.GetValue(items[4])).Values);
        }

        [Fact]
        public void FrequencyFollowsTheTimestamps()
        {
            var parser = new RtdeDataPackageParser
            {
                OutputSetupItems = new[] { new RtdeOutputSetupItem("timestamp", RtdeTypes.Double, RtdeOutputData.Timestamp) },
                OutputValues = new RtdeOutputValues(),
            };
            // The parser remembers this timestamp. The next package's 10.002 gives an interval of
            // 0.002 s, and 1 / 0.002 = 500 Hz. Each package holds only the 8-byte timestamp, with
            // no recipe id byte in front of it.
            new PackageBuilder().Doubles(10.000).Parse(parser);
            var data = new PackageBuilder().Doubles(10.002).Parse(parser);
            Assert.Equal(500, data.MeasuredFrequency, 6);
        }

        [Fact]
        public void ChokingDetectReadsItsFourValuesInOrder()
        {
            var data = new PackageBuilder().UInts(1, 2, 3, 4).Parse(new DataPackChokingDetect());
            // ToString lists the four uints in read order, separated by commas.
            Assert.Equal("1, 2, 3, 4", data.ToString());
        }
    }
}
