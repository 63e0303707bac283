/*
 * Decodes the robot's RTDE reply packages into event arguments. It handles basic accept or reject
 * replies, input and output setup replies, and data packages. The setup parsers split the
 * comma-separated type list the robot returns and check it against the configured setup items,
 * throwing on any count or type mismatch. The data parser decodes each configured output item in
 * order into a shared RtdeOutputValues and derives a frequency from successive timestamps. Each
 * parser reads its configuration fields (setup items, version, output values), so these must be
 * assigned before Parse runs.
 */
using System;
using System.IO;
using System.Collections.Generic;
using BrineFen.UniversalRobots.Common;
using BrineFen.UniversalRobots.Internal;
using BrineFen.UniversalRobots.Rtde.Internal;

namespace BrineFen.UniversalRobots.Rtde.Parsing
{
    class RtdeBasicRequestParser : PackageParser<RtdeBasicRequestEventArgs>
    {
        protected internal override void Parse(PackageReader reader, RtdeBasicRequestEventArgs args)
        {
            // Any nonzero byte counts as accepted and only zero as rejected.
            args.Accepted = reader.ReadUInt8() != 0;
        }
    }

    /// <summary>
    /// Holds the byte buffer, the stream and both setup item arrays together for one connection.
    /// </summary>
    class RtdeConnectionState
    {
        internal byte[] Buffer;
        internal Stream Stream;
        internal RtdeOutputSetupItem[] OutputSetupItems;
        internal RtdeInputSetupItem[] InputSetupItems;
    }

    class RtdeSetupInputsParser : PackageParser<RtdeControlPackageSetupInputsEventArgs>
    {
        /// <summary>
        /// Must be assigned before Parse, since ReadVariableTypes throws when it is null.
        /// </summary>
        internal RtdeInputSetupItem[] InputSetupItems;
        protected internal override void Parse(PackageReader reader, RtdeControlPackageSetupInputsEventArgs args)
        {
            // The input reply reads a recipe id byte in every version, unlike the output reply,
            // which has one only in V2.
            args.InputRecipeId = reader.ReadUInt8();
            args.VariableTypes = RtdeSetupOutputsParser.ReadVariableTypes<RtdeInputSetupItem, RtdeInputData>(reader, InputSetupItems);
        }
    }

    class RtdeSetupOutputsParser : PackageParser<RtdeControlPackageSetupOutputsEventArgs>
    {
        internal RtdeVersions Version;
        internal RtdeOutputSetupItem[] OutputSetupItems;
        protected internal override void Parse(PackageReader reader, RtdeControlPackageSetupOutputsEventArgs args)
        {
            // Outside V2 no recipe id byte is read, so the type list starts at the first byte and
            // OutputRecipeId is left untouched.
            if (Version == RtdeVersions.V2)
            {
                args.OutputRecipeId = reader.ReadUInt8();
            }
            args.VariableTypes = ReadVariableTypes<RtdeOutputSetupItem, RtdeOutputData>(reader, OutputSetupItems);
        }

        /// <summary>
        /// Reads the rest of the package as one string, checks that the type count equals the item
        /// count, then compares each type with its item's ProtocolType in order; every mismatch is
        /// collected and thrown together. The not-found and in-use markers are accepted for any
        /// item.
        /// </summary>
        internal static string[] ReadVariableTypes<TItem, TData>(PackageReader reader, TItem[] items) where TItem : 
            RtdeSetupItem<TData>
            where TData : Enum
        {
            // An empty remainder yields zero types, which passes only when no items are
            // configured; with 3 items and a list splitting into 2 entries, the count check throws
            // with 3 and 2.
            string[] types = reader.RemainingLength > 0 ? reader.ReadString(reader.RemainingLength)?.Split(new char[] {','}) : new string[] {};
            if (types == null)
            {
                throw new NullReferenceException(StringTable.NoVariableTypesReceived());
            }
            if (items == null)
            {
                throw new NullReferenceException(StringTable.NoSetupItems());
            }
            if (items.Length != types.Length)
            {
                throw new Exception(string.Format(StringTable.ItemCountMismatch(), items.Length, types.Length));
            }
            List<string> errors = new List<string>();
            for (int i = 0; i < items.Length; i++)
            {
                // string.Equals is ordinal, so type names must match case exactly.
                if (!string.Equals(items[i].ProtocolType, types[i]) &&
                    !string.Equals(types[i], StringTable.NotFoundType()) &&
                    !string.Equals(types[i], StringTable.InUseType()))
                {
                    errors.Add(string.Format(StringTable.TypeMismatchFormat(), items[i].Name, types[i], items[i].Type));
                }
            }
            if (errors.Count > 0)
            {
                throw new Exception(StringTable.TypeMismatchHeader() + string.Join(StringTable.LineSeparator(), errors.ToArray()));
            }

            return types;
        }
    }

    class RtdeDataPackageParser : PackageParser<RtdeDataPackageEventArgs>
    {
        internal RtdeOutputSetupItem[] OutputSetupItems;
        internal RtdeOutputValues OutputValues;
        internal RtdeVersions Version;
        /// <summary>
        /// Kept across calls, so the first package is compared against 0.
        /// </summary>
        double _lastTimestamp;
        protected internal override void Parse(PackageReader reader, RtdeDataPackageEventArgs args)
        {
            // Stays 0 when no Timestamp item is configured.
            double frequency = 0.0;
            args.OutputDataValues = OutputValues;
            // Outside V2 the recipe id is reported as 0 without consuming a byte.
            args.OutputRecipeId = Version == RtdeVersions.V2 ? reader.ReadUInt8() : (byte)0;
            foreach (RtdeOutputSetupItem item in OutputSetupItems)
            {
                object value;
                // The package carries no field tags, so items must be read in setup order with
                // exact sizes; misreading one shifts every later field.
                switch (item.Type)
                {
                    case RtdeTypes.Bool:
                    // Array types are read here as one value of their element type.
                    case RtdeTypes.BoolArray:
                        value = reader.ReadUInt8() != 0;
                        break;
                    case RtdeTypes.Uint8:
                        value = reader.ReadUInt8();
                        break;
                    case RtdeTypes.Uint32:
                        value = reader.ReadUInt32();
                        break;
                    case RtdeTypes.Int32:
                    case RtdeTypes.Int32Array:
                        value = reader.ReadInt32();
                        break;
                    case RtdeTypes.Uint64:
                        value = reader.ReadUInt64();
                        break;
                    case RtdeTypes.Double:
                    case RtdeTypes.DoubleArray:
                        double number = reader.ReadDouble();
                        value = number;
                        if (item.Data == RtdeOutputData.Timestamp)
                        {
                            double delta = Math.Abs(number - _lastTimestamp);
                            _lastTimestamp = number;
                            // Timestamps 10.000 then 10.002 give a delta of 0.002 and a frequency
                            // of 500; a repeated timestamp gives a delta below 1e-6 and a
                            // frequency of 0 instead of a huge or infinite value.
                            frequency = delta < 1e-06 ? 0.0 : 1.0 / delta;
                        }
                        break;
                    case RtdeTypes.Vector3D:
                        Vector3D vector = new Vector3D();
                        // Vector3D takes three doubles, while Pose, CartesianCoordinates and
                        // JointsDoubleValues take six each.
                        for (int i = 0; i < 3; i++)
                        {
                            vector.Values[i] = reader.ReadDouble();
                        }
                        value = vector;
                        break;
                    case RtdeTypes.Pose:
                        Pose pose = new Pose();
                        for (int i = 0; i < 6; i++)
                        {
                            pose.Values[i] = reader.ReadDouble();
                        }
                        value = pose;
                        break;
                    case RtdeTypes.CartesianCoordinates:
                        CartesianCoordinates coordinates = new CartesianCoordinates();
                        for (int i = 0; i < 6; i++)
                        {
                            coordinates.Values[i] = reader.ReadDouble();
                        }
                        value = coordinates;
                        break;
                    case RtdeTypes.JointsDoubleValues:
                        JointsDoubleValues jointsDouble = new JointsDoubleValues();
                        for (int i = 0; i < 6; i++)
                        {
                            jointsDouble.Values[i] = reader.ReadDouble();
                        }
                        value = jointsDouble;
                        break;
                    case RtdeTypes.JointsIntValues:
                        JointsIntValues jointsInt = new JointsIntValues();
                        for (int i = 0; i < 6; i++)
                        {
                            // Joint integers are six 32-bit values, one per joint.
                            jointsInt.Values[i] = reader.ReadInt32();
                        }
                        value = jointsInt;
                        break;
                    default:
                    // Other types consume no bytes and store no value, because continue skips
                    // SetValue.
                    continue;
                }
                // Overwrites this item's entry in the same OutputValues object already handed to
                // args.
                OutputValues.SetValue(item, value);
            }
            args.MeasuredFrequency = frequency;
        }
    }
}
