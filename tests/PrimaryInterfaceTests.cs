/*
 * Feeds hand-built big-endian packages to the primary-interface parsers and decoders and checks
 * where each value lands. The cases cover field order, signed bytes, and a block that is read only
 * when a flag marks it present. They also cover strings with a one-byte or four-byte length
 * prefix, text that runs to the package end, and how a parse reconciles the declared package
 * length with what the stream holds.
 */
using System;
using System.IO;
using BrineFen.UniversalRobots.Common;
using BrineFen.UniversalRobots.Driver.Primary;
using BrineFen.UniversalRobots.Interface.RobotMessage.FlatBuffers;
using BrineFen.UniversalRobots.Internal;
using BrineFen.UniversalRobots.PrimaryInterface;
using BrineFen.UniversalRobots.PrimaryInterface.Internal;
using BrineFen.UniversalRobots.PrimaryInterface.Parsers;
using Xunit;

namespace BrineFen.UniversalRobots.Tests
{
    public class PrimaryInterfaceTests
    {
        [Fact]
        public void RobotModeDataDecodesEachField()
        {
            var date = new DateTime(2026, 1, 2);
            // The flag bytes alternate 1 and 0, so reading any asserted flag from a neighbouring
            // offset would flip its value and fail the test.
            var builder = new PackageBuilder().ULong(99).Bytes(1, 0, 1, 0, 1, 0, 1, 7, 2).Doubles(0.25, 0.5, 0.75).Bytes(0);
            // The explicit date checks that ReceiveDate is the value passed to Parse.
            var data = new RobotModeDataPackageParser().Parse(builder.Reader(), builder.Length, date);
            Assert.Equal(date, data.ReceiveDate);
            Assert.Equal(99UL, data.Timestamp);
            Assert.True(data.PhysicalRobotConnected);
            Assert.False(data.RealRobotEnabled);
            Assert.True(data.ProgramPaused);
            Assert.Equal(RobotModes.Running, data.RobotMode);
            Assert.Equal((ControlModes)2, data.ControlMode);
            Assert.Equal(0.25, data.TargetSpeedFraction);
            Assert.Equal(0.75, data.TargetSpeedFractionLimit);
        }

        [Fact]
        public void MessagesReadPrefixedTitlesAndTrailingTexts()
        {
            // The version layout is a length byte 3 before "URX", two single bytes, two ints, then
            // the build date with no prefix. The date's 10 bytes are what remains of the 24-byte
            // package.
            var version = new PackageBuilder().Bytes(3).Text("URX").Bytes(5, 12).Ints(3, 1234).Text("2026-01-02")
                .Parse(new VersionParser());
            Assert.Equal("URX", version.ProjectName);
            Assert.Equal(12, version.MinorVersion);
            Assert.Equal(1234, version.BuildNumber);
            Assert.Equal("2026-01-02", version.BuildDate);

            // A key message holds two ints, a length byte before the title, then trailing text
            // sized from the package. The 19-byte package minus the 11 bytes already read leaves
            // the 8 bytes of "key text".
            var key = new PackageBuilder().Ints(17, -3).Bytes(2).Text("T1").Text("key text")
                .Parse(new KeyMessageDecoder());
            Assert.Equal(-3, key.RobotMessageArgument);
            Assert.Equal("T1", key.RobotMessageTitle);
            Assert.Equal("key text", key.KeyTextMessage);
        }

        [Fact]
        public void SixJointsLandInTheirOwnJoint()
        {
            var builder = new PackageBuilder();
            for (int i = 0; i < 6; i++)
            {
                // Each joint is 41 bytes: three doubles, four floats and one mode byte. Every
                // value is offset by the joint index, so a block read for the wrong joint fails
                // the checks.
                builder.Doubles(i, i + 0.1, i + 0.2).Floats(i + 0.3f, i + 0.4f, i + 0.5f, 99f).Bytes((byte)(250 + i));
            }
            var data = builder.Parse(new JointDataPackageDecoder());
            var joints = new[] { data.Base, data.Shoulder, data.Elbow, data.Wrist1, data.Wrist2, data.Wrist3 };
            for (int i = 0; i < 6; i++)
            {
                Assert.Equal(i, joints[i].Position);
                Assert.Equal(i + 0.2, joints[i].ActualSpeed);
                Assert.Equal(i + 0.5f, joints[i].Temperature);
                Assert.Equal((JointModes)(250 + i), joints[i].JointMode);
            }
        }

        [Fact]
        public void JointGroupsOfKinematicsAndConfigurationAreFilled()
        {
            // The package holds six checksums, 24 zeroed doubles, then the calibration status. The
            // sixth checksum belongs to Wrist3.
            var kinematics = new PackageBuilder().UInts(1, 2, 3, 4, 5, 6).Doubles(new double[24]).UInts(9)
                .Parse(new KinematicsInfoPackageDecoder());
            Assert.Equal(6u, kinematics.Wrist3.Checksum);
            Assert.Equal(9u, kinematics.CalibrationStatus);

            // Each double equals its index. The assertions therefore pin Shoulder's minimum limit
            // to offset 2, Wrist3's maximum acceleration to 23, EqRadius to 28 and Wrist3's DH
            // theta to the last of the 53 values.
            var values = new double[53];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = i;
            }
            var configuration = new PackageBuilder().Doubles(values).Ints(3, 1, 2, 0).Parse(new ConfigurationDataParser());
            Assert.Equal(2, configuration.Shoulder.JointMinLimit);
            Assert.Equal(23, configuration.Wrist3.JointMaxAcceleration);
            Assert.Equal(28, configuration.EqRadius);
            Assert.Equal(52, configuration.Wrist3.DHtheta);
            Assert.Equal(RobotModels.UR10, configuration.RobotType);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void MasterboardReadsTheEuromapBlockOnlyWhenInstalled(bool euromap)
        {
            // The digital inputs value 5 is binary 101, so inputs 0 and 2 are set and input 1 is
            // clear. The outputs value 2 is binary 010, which sets output 1. The last byte on this
            // line is the flag that says whether the Euromap block follows.
            var builder = new PackageBuilder().UInts(5, 2).Bytes(0, 1).Doubles(1.5, 2.5).Bytes(1, 0).Doubles(3.5, 4.5)
                .Floats(30f, 48f, 1f, 0.5f).Bytes(1, 0, (byte)(euromap ? 1 : 0));
            if (euromap)
            {
                // Two uints and two floats, present only when the flag is 1.
                builder.UInts(7, 8).Floats(24f, 0.25f);
            }
            // Without the flag, these trailing bytes follow directly. Reading an absent Euromap
            // block would consume them and shift 3 and 4 away from the two input fields, and
            // EuromapOutputBits then stays 0.
            var data = builder.Ints(0).Bytes(3, 4, 0).Parse(new MasterboardDataPackageDecoder());
            Assert.True(data.DigitalInputs[0]);
            Assert.False(data.DigitalInputs[1]);
            Assert.True(data.DigitalInputs[2]);
            Assert.True(data.DigitalOutputs[1]);
            Assert.Equal(4.5, data.AnalogOutput1);
            Assert.Equal(0.5f, data.MasterIOCurrent);
            Assert.Equal(euromap ? 8u : 0u, data.EuromapOutputBits);
            Assert.Equal(3, data.OperationalModeSelectorInput);
            Assert.Equal(4, data.ThreePositionEnablingDeviceInput);
        }

        [Fact]
        public void SignedBytesKeepTheirSign()
        {
            // 200 read as a signed byte is 200 - 256 = -56, and 0xF4 (244) is -12. Both are
            // expected with their sign intact.
            var data = new PackageBuilder().Bytes(200, 1).Doubles(0.5, 1.5).Floats(24f).Bytes(0xF4).Floats(0.5f, 40f).Bytes(3)
                .Parse(new ToolDataPackageParser());
            Assert.Equal((AnalogRanges)(-56), data.AnalogInputRange2);
            Assert.Equal(-12, data.ToolOutputVoltage);
            Assert.Equal(40f, data.ToolTemperature);
            Assert.Equal((ToolModes)3, data.ToolMode);
        }

        [Fact]
        public void PlainPopupAndInputRequest()
        {
            // A plain popup carries three flag bytes (warning, error, blocking), a length byte
            // before the title, and trailing text.
            var plain = new PackageBuilder().Ints(4, 0).Bytes(1, 0, 1, 5).Text("Title").Text("Some text")
                .Parse(new PopupMessageDecoder());
            Assert.True(plain.Warning);
            Assert.False(plain.Error);
            Assert.True(plain.Blocking);
            Assert.Equal("Title", plain.PopupMessageTitle);
            Assert.Equal("Some text", plain.PopupTextMessage);

            // With a first int of 5, the package has no flag bytes and no title prefix. It still
            // parses as an input request: Blocking is set, all remaining text becomes the title,
            // and the text message stays null.
            var request = new PackageBuilder().Ints(5, 2).Text("Enter a value").Parse(new PopupMessageDecoder());
            Assert.Equal((RequestedTypes)2, request.RequestedType);
            Assert.True(request.Blocking);
            Assert.Equal("Enter a value", request.PopupMessageTitle);
            Assert.Null(request.PopupTextMessage);

            var value = new PackageBuilder().Ints(6, 2).Text("Enter a value").Parse(new RequestValueMessageDecoder());
            Assert.Equal(6, value.RequestId);
            Assert.Equal("Enter a value", value.RequestTextMessage);
        }

        [Fact]
        public void TwoProgramThreads()
        {
            // No thread count is sent. Each thread is a uint line number followed by two strings
            // with int length prefixes, 20 and 18 bytes here, and both threads are found from the
            // 38-byte package length alone.
            var data = new PackageBuilder().UInts(12).Ints(4).Text("line").Ints(4).Text("main")
                .UInts(30).Ints(0).Ints(6).Text("thread")
                .Parse(new ProgramThreadsDecoder());
            Assert.Equal(2, data.Threads.Length);
            Assert.Equal(12u, data.Threads[0].LineNumber);
            Assert.Equal("line", data.Threads[0].LineName);
            Assert.Equal("main", data.Threads[0].ThreadName);
            // A zero length prefix yields an empty string, not null.
            Assert.Equal("", data.Threads[1].LineName);
            Assert.Equal("thread", data.Threads[1].ThreadName);
        }

        [Fact]
        public void LongerPackageLeavesTheStreamAtTheNextPackage()
        {
            var reader = new PackageBuilder().Bytes(1, 2, 9, 9, 9, 42).Reader();
            // The declared length of 5 is one byte short of the stream. The parser consumes
            // exactly those 5 bytes, including the unread 9s, so the next read returns 42.
            var data = new SingularityInfoPackageParser().Parse(reader, 5, DateTime.Now);
            Assert.Equal(2, data.SingularityType);
            Assert.Equal(42, reader.ReadByte());
        }

        [Fact]
        public void TruncatedPackageGivesDefaultsForWhatIsMissing()
        {
            var reader = new PackageBuilder().Doubles(1, 2, 3, 4).Bytes(0, 0, 0, 0, 42).Reader();
            // The 36 declared bytes hold four doubles plus 4 more bytes, too few for a fifth
            // double. Frx takes the fourth value, Fry and Frz stay 0, and the 4 leftover bytes are
            // still consumed before 42.
            var data = new CalibrationDataParser().Parse(reader, 36, DateTime.Now);
            Assert.Equal(4, data.Frx);
            Assert.Equal(0, data.Fry);
            Assert.Equal(0, data.Frz);
            Assert.Equal(42, reader.ReadByte());
        }

        [Fact]
        public void StreamEndingInsideAValueThrows()
        {
            var reader = new PackageBuilder().Bytes(0, 0, 1, 0).Reader();
            // The stream ends 4 bytes into a 48-byte package. A read that runs past the end of the
            // stream raises RtdeOverrunException.
            Assert.Throws<RtdeOverrunException>(() => new CartesianInfoParser().Parse(reader, 48, DateTime.Now));
        }

        [Fact]
        public void BinaryWriterExtensionWritesBigEndian()
        {
            var stream = new MemoryStream();
            // 256 is 0x00000100, written most significant byte first.
            BinaryWriterExtension.Write(new BinaryWriter(stream), 256u);
            Assert.Equal(new byte[] { 0, 0, 1, 0 }, stream.ToArray());
        }
    }
}
