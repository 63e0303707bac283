using BrineFen.UniversalRobots.PrimaryInterface;
using BrineFen.UniversalRobots.Common;
using BrineFen.UniversalRobots.Internal;

namespace BrineFen.UniversalRobots.Interface.RobotMessage.FlatBuffers
{
    internal class JointDataPackageDecoder : PackageParser<JointDataPackageEventArgs>
    {
        /// <summary>
        /// Reads one joint record; field order must match the packet layout exactly, since every
        /// later joint starts where this one ends.
        /// </summary>
        private void ReadJointData(PackageReader a, ref JointData d)
        {
            d = new JointData();
            d.Position = a.ReadDouble();
            d.TargetPosition = a.ReadDouble();
            d.ActualSpeed = a.ReadDouble();
            d.Current = a.ReadFloat();
            d.Voltage = a.ReadFloat();
            d.Temperature = a.ReadFloat();
            // This float is read only to advance the reader past it; dropping the read would shift
            // the mode byte and all following joints.
            a.ReadFloat();
            d.JointMode = (JointModes)a.ReadUInt8();
        }

        /// <summary>
        /// Joints are stored in base-to-wrist3 order, six records back to back. JointData is copied
        /// out and written back because the properties cannot be passed by ref.
        /// </summary>
        protected internal override void Parse(PackageReader a, JointDataPackageEventArgs d)
        {
            JointData baseJoint = d.Base;
            this.ReadJointData(a, ref baseJoint);
            d.Base = baseJoint;
            JointData shoulder = d.Shoulder;
            this.ReadJointData(a, ref shoulder);
            d.Shoulder = shoulder;
            JointData elbow = d.Elbow;
            this.ReadJointData(a, ref elbow);
            d.Elbow = elbow;
            JointData wrist1 = d.Wrist1;
            this.ReadJointData(a, ref wrist1);
            d.Wrist1 = wrist1;
            JointData wrist2 = d.Wrist2;
            this.ReadJointData(a, ref wrist2);
            d.Wrist2 = wrist2;
            JointData wrist3 = d.Wrist3;
            this.ReadJointData(a, ref wrist3);
            d.Wrist3 = wrist3;
        }
    }
}
