/*
 * Decodes a masterboard data package into its event args by reading I/O, analog, power and safety
 * values in a fixed order. The layout varies: the Euromap block is present only when its flag byte
 * is nonzero, and some values are read but never stored.
 */
using BrineFen.UniversalRobots.Internal;
using BrineFen.UniversalRobots.PrimaryInterface;
using BrineFen.UniversalRobots.Common;

namespace BrineFen.UniversalRobots.PrimaryInterface.Internal
{
  class MasterboardDataPackageDecoder : PackageParser<MasterboardDataPackageEventArgs>
  {
    protected internal override void Parse(PackageReader reader, MasterboardDataPackageEventArgs args)
    {
      // Both words are raw bit masks, and each is wrapped in a MasterboardDigitalIO.
      var digitalInputBits  = reader.ReadUInt32();
      var digitalOutputBits = reader.ReadUInt32();

      args.DigitalInputs  = new MasterboardDigitalIO(digitalInputBits);
      args.DigitalOutputs = new MasterboardDigitalIO(digitalOutputBits);

      // The bytes are cast to AnalogRanges without checking that they match a defined member.
      args.AnalogInputRange0 = (AnalogRanges)reader.ReadInt8();
      args.AnalogInputRange1 = (AnalogRanges)reader.ReadInt8();
      args.AnalogInput0 = reader.ReadDouble();
      args.AnalogInput1 = reader.ReadDouble();

      args.AnalogOutputDomain0 = (AnalogRanges)reader.ReadInt8();
      args.AnalogOutputDomain1 = (AnalogRanges)reader.ReadInt8();
      args.AnalogOutput0 = reader.ReadDouble();
      args.AnalogOutput1 = reader.ReadDouble();

      args.MasterboardTemperature = reader.ReadFloat();
      args.RobotVoltage48V = reader.ReadFloat();
      args.RobotCurrent = reader.ReadFloat();
      args.MasterIOCurrent = reader.ReadFloat();

      args.Safetymode = (SafetyStatus)reader.ReadUInt8();
      args.InReducedMode = reader.ReadUInt8();
      args.Euromap67Installed = reader.ReadInt8();
      
      // When the flag is zero, these four Euromap fields are not read and not assigned here, so
      // later reads start directly at the skipped Int32.
      if (args.Euromap67Installed != 0)
      {
        args.EuromapInputBits = reader.ReadUInt32();
        args.EuromapOutputBits = reader.ReadUInt32();
        args.EuromapVoltage = reader.ReadFloat();
        args.EuromapCurrent = reader.ReadFloat();
      }

      // This four-byte value is discarded, but it must still be read so that the following bytes
      // line up.
      reader.ReadInt32();

      args.OperationalModeSelectorInput = reader.ReadUInt8();
      args.ThreePositionEnablingDeviceInput = reader.ReadUInt8();
      // The trailing byte is consumed and dropped.
      reader.ReadUInt8();
    }
  }
}
