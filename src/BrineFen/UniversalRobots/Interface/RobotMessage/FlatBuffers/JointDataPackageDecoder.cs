/*
 * Decodes a package of six joint records in a fixed order (base, shoulder, elbow, then wrists 1 to
 * 3), reading each from the same reader in turn, so the order of calls in Parse must match the
 * package layout.
 */
using BrineFen.UniversalRobots.PrimaryInterface;
using BrineFen.UniversalRobots.Common;
using BrineFen.UniversalRobots.Internal;

namespace BrineFen.UniversalRobots.Interface.RobotMessage.FlatBuffers
{
    internal class JointDataPackageDecoder : PackageParser<JointDataPackageEventArgs>
    {
        /// <summary>
        /// Fills one joint record from the reader's current position, replacing whatever value was
        /// passed in with a fresh one.
        /// </summary>
        private void ReadJointData(PackageReader reader, ref JointData joint)
        {
            joint = new JointData();
            joint.Position = reader.ReadDouble();
            joint.TargetPosition = reader.ReadDouble();
            joint.ActualSpeed = reader.ReadDouble();
            joint.Current = reader.ReadFloat();
            joint.Voltage = reader.ReadFloat();
            joint.Temperature = reader.ReadFloat();
            // This float is read but not stored; the read keeps the position aligned so the mode
            // byte and the later joints decode correctly.
            reader.ReadFloat();
            joint.JointMode = (JointModes)reader.ReadUInt8();
        }

        protected internal override void Parse(PackageReader reader, JointDataPackageEventArgs args)
        {
            JointData baseJoint = args.Base;
            this.ReadJointData(reader, ref baseJoint);
            args.Base = baseJoint;
            JointData shoulder = args.Shoulder;
            this.ReadJointData(reader, ref shoulder);
            args.Shoulder = shoulder;
            JointData elbow = args.Elbow;
            this.ReadJointData(reader, ref elbow);
            args.Elbow = elbow;
            JointData wrist1 = args.Wrist1;
            this.ReadJointData(reader, ref wrist1);
            args.Wrist1 = wrist1;
            JointData wrist2 = args.Wrist2;
            this.ReadJointData(reader, ref wrist2);
            args.Wrist2 = wrist2;
            JointData wrist3 = args.Wrist3;
            this.ReadJointData(reader, ref wrist3);
            args.Wrist3 = wrist3;
        }
    }
}
