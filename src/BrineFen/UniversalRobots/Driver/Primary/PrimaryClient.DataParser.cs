/*
 * Decodes the payloads of several robot primary-interface packages into event-argument objects.
 * Each parser derives from PackageParser, typed by the event-args class it fills, and overrides
 * Parse. Parse pulls values from the PackageReader one after another and writes each into the data
 * object it is given. Because every read consumes the next value, the read order must match the
 * package layout exactly. A read that is added, dropped or moved shifts every later field in that
 * package.
 */
using BrineFen.UniversalRobots.Common;
using BrineFen.UniversalRobots.Internal;
using BrineFen.UniversalRobots.PrimaryInterface;

namespace BrineFen.UniversalRobots.Driver.Primary
{
		internal class AdditionalInfoParser : PackageParser<AdditionalInfoPackageEventArgs>
		{
			/// <summary>
			/// Three booleans are read in sequence, and their order alone decides which flag gets
			/// which value.
			/// </summary>
			protected internal override void Parse(PackageReader reader, AdditionalInfoPackageEventArgs data)
			{
				data.FreedriveButtonPressed = reader.ReadBool();
				data.FreedriveButtonEnabled = reader.ReadBool();
				data.IOEnabledFreedrive = reader.ReadBool();
			}
		}

		internal class CalibrationDataParser : PackageParser<CalibrationDataPackageEventArgs>
		{
			protected internal override void Parse(PackageReader reader, CalibrationDataPackageEventArgs data)
			{
				// Six doubles are read and assigned purely by position, so Fx must be read first
				// and Frz last.
				data.Fx = reader.ReadDouble();
				data.Fy = reader.ReadDouble();
				data.Fz = reader.ReadDouble();
				data.Frx = reader.ReadDouble();
				data.Fry = reader.ReadDouble();
				data.Frz = reader.ReadDouble();
			}
		}

		internal class CartesianInfoParser : PackageParser<CartesianInfoPackageEventArgs>
		{
			protected internal override void Parse(PackageReader reader, CartesianInfoPackageEventArgs data)
			{
				// The first six doubles fill X through Rz. The next six fill the TCP offset fields
				// in the same X, Y, Z, RX, RY, RZ order.
				data.X = reader.ReadDouble();
				data.Y = reader.ReadDouble();
				data.Z = reader.ReadDouble();
				data.Rx = reader.ReadDouble();
				data.Ry = reader.ReadDouble();
				data.Rz = reader.ReadDouble();
				data.TCPOffsetX = reader.ReadDouble();
				data.TCPOffsetY = reader.ReadDouble();
				data.TCPOffsetZ = reader.ReadDouble();
				data.TCPOffsetRX = reader.ReadDouble();
				data.TCPOffsetRY = reader.ReadDouble();
				data.TCPOffsetRZ = reader.ReadDouble();
			}
		}

		internal class ConfigurationDataParser : PackageParser<ConfigurationDataPackageEventArgs>
		{
			protected internal override void Parse(PackageReader reader, ConfigurationDataPackageEventArgs data)
			{
				// The layout is grouped by quantity, not by joint. Min/max limits come first for
				// all six joints, then speed and acceleration per joint, then four defaults and
				// EqRadius, then each DH table across all joints. A new field must be inserted at
				// its wire position, not next to related members. Base, Shoulder, Elbow and the
				// wrists are assigned into, so they must already be non-null when Parse runs.
				data.Base.JointMinLimit = reader.ReadDouble();
				data.Base.JointMaxLimit = reader.ReadDouble();
				data.Shoulder.JointMinLimit = reader.ReadDouble();
				data.Shoulder.JointMaxLimit = reader.ReadDouble();
				data.Elbow.JointMinLimit = reader.ReadDouble();
				data.Elbow.JointMaxLimit = reader.ReadDouble();
				data.Wrist1.JointMinLimit = reader.ReadDouble();
				data.Wrist1.JointMaxLimit = reader.ReadDouble();
				data.Wrist2.JointMinLimit = reader.ReadDouble();
				data.Wrist2.JointMaxLimit = reader.ReadDouble();
				data.Wrist3.JointMinLimit = reader.ReadDouble();
				data.Wrist3.JointMaxLimit = reader.ReadDouble();
				data.Base.JointMaxSpeed = reader.ReadDouble();
				data.Base.JointMaxAcceleration = reader.ReadDouble();
				data.Shoulder.JointMaxSpeed = reader.ReadDouble();
				data.Shoulder.JointMaxAcceleration = reader.ReadDouble();
				data.Elbow.JointMaxSpeed = reader.ReadDouble();
				data.Elbow.JointMaxAcceleration = reader.ReadDouble();
				data.Wrist1.JointMaxSpeed = reader.ReadDouble();
				data.Wrist1.JointMaxAcceleration = reader.ReadDouble();
				data.Wrist2.JointMaxSpeed = reader.ReadDouble();
				data.Wrist2.JointMaxAcceleration = reader.ReadDouble();
				data.Wrist3.JointMaxSpeed = reader.ReadDouble();
				data.Wrist3.JointMaxAcceleration = reader.ReadDouble();
				data.VJointDefault = reader.ReadDouble();
				data.AJointDefault = reader.ReadDouble();
				data.VToolDefault = reader.ReadDouble();
				data.AToolDefault = reader.ReadDouble();
				data.EqRadius = reader.ReadDouble();
				// Each DH quantity (a, d, alpha, theta) is read for Base through Wrist3 before the
				// next quantity starts.
				data.Base.DHa = reader.ReadDouble();
				data.Shoulder.DHa = reader.ReadDouble();
				data.Elbow.DHa = reader.ReadDouble();
				data.Wrist1.DHa = reader.ReadDouble();
				data.Wrist2.DHa = reader.ReadDouble();
				data.Wrist3.DHa = reader.ReadDouble();
				data.Base.DHd = reader.ReadDouble();
				data.Shoulder.DHd = reader.ReadDouble();
				data.Elbow.DHd = reader.ReadDouble();
				data.Wrist1.DHd = reader.ReadDouble();
				data.Wrist2.DHd = reader.ReadDouble();
				data.Wrist3.DHd = reader.ReadDouble();
				data.Base.DHalpha = reader.ReadDouble();
				data.Shoulder.DHalpha = reader.ReadDouble();
				data.Elbow.DHalpha = reader.ReadDouble();
				data.Wrist1.DHalpha = reader.ReadDouble();
				data.Wrist2.DHalpha = reader.ReadDouble();
				data.Wrist3.DHalpha = reader.ReadDouble();
				data.Base.DHtheta = reader.ReadDouble();
				data.Shoulder.DHtheta = reader.ReadDouble();
				data.Elbow.DHtheta = reader.ReadDouble();
				data.Wrist1.DHtheta = reader.ReadDouble();
				data.Wrist2.DHtheta = reader.ReadDouble();
				data.Wrist3.DHtheta = reader.ReadDouble();
				// Four 32-bit integers end the package. The last three are cast straight to enums
				// with no range check, so an unknown number becomes an undefined enum value
				// instead of an error.
				data.MasterboardVersion = reader.ReadInt32();
				data.ControllerBoxType = (ControllerBoxTypes)reader.ReadInt32();
				data.RobotType = (RobotModels)reader.ReadInt32();
				data.RobotSubType = (RobotSubTypes)reader.ReadInt32();
			}
		}

		internal class ForceModeDataParser : PackageParser<ForceModeDataPackageEventArgs>
		{
			protected internal override void Parse(PackageReader reader, ForceModeDataPackageEventArgs data)
			{
				// Seven doubles are read: X through Rz, then RobotDexterity last.
				data.X = reader.ReadDouble();
				data.Y = reader.ReadDouble();
				data.Z = reader.ReadDouble();
				data.Rx = reader.ReadDouble();
				data.Ry = reader.ReadDouble();
				data.Rz = reader.ReadDouble();
				data.RobotDexterity = reader.ReadDouble();
			}
		}
}
