/*
 * Decodes a kinematics info package into its event args by reading a fixed sequence of values from
 * the reader. Values are grouped by field rather than by joint: six UInt32 checksums, then four
 * blocks of six doubles (DHtheta, DHa, DHd, Dhalpha), then a calibration status. Within every
 * block the joint order is Base, Shoulder, Elbow, Wrist1, Wrist2, Wrist3.
 */
using BrineFen.UniversalRobots.Internal;
using BrineFen.UniversalRobots.PrimaryInterface;

namespace BrineFen.UniversalRobots.PrimaryInterface.Internal
{
  class KinematicsInfoPackageDecoder : PackageParser<KinematicsInfoPackageEventArgs>
  {
    protected internal override void Parse(PackageReader reader, KinematicsInfoPackageEventArgs args)
    {
      // The reader is sequential, so the order of these reads is the wire layout; swapping any two
      // lines silently assigns values to the wrong joint or field.
      args.Base.Checksum     = reader.ReadUInt32();
      args.Shoulder.Checksum = reader.ReadUInt32();
      args.Elbow.Checksum    = reader.ReadUInt32();
      args.Wrist1.Checksum   = reader.ReadUInt32();
      args.Wrist2.Checksum   = reader.ReadUInt32();
      args.Wrist3.Checksum   = reader.ReadUInt32();

      // The 24 doubles start only after all six checksums (6 × 4 bytes) have been consumed.
      args.Base.DHtheta    = reader.ReadDouble();
      args.Shoulder.DHtheta = reader.ReadDouble();
      args.Elbow.DHtheta    = reader.ReadDouble();
      args.Wrist1.DHtheta   = reader.ReadDouble();
      args.Wrist2.DHtheta   = reader.ReadDouble();
      args.Wrist3.DHtheta   = reader.ReadDouble();

      args.Base.DHa    = reader.ReadDouble();
      args.Shoulder.DHa = reader.ReadDouble();
      args.Elbow.DHa    = reader.ReadDouble();
      args.Wrist1.DHa   = reader.ReadDouble();
      args.Wrist2.DHa   = reader.ReadDouble();
      args.Wrist3.DHa   = reader.ReadDouble();

      args.Base.DHd    = reader.ReadDouble();
      args.Shoulder.DHd = reader.ReadDouble();
      args.Elbow.DHd    = reader.ReadDouble();
      args.Wrist1.DHd   = reader.ReadDouble();
      args.Wrist2.DHd   = reader.ReadDouble();
      args.Wrist3.DHd   = reader.ReadDouble();

      args.Base.Dhalpha    = reader.ReadDouble();
      args.Shoulder.Dhalpha = reader.ReadDouble();
      args.Elbow.Dhalpha    = reader.ReadDouble();
      args.Wrist1.Dhalpha   = reader.ReadDouble();
      args.Wrist2.Dhalpha   = reader.ReadDouble();
      args.Wrist3.Dhalpha   = reader.ReadDouble();

      // The calibration status is read last, after 6 UInt32 and 24 double values.
      args.CalibrationStatus = reader.ReadUInt32();
    }
  }
}
