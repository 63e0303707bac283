/*
 * Helpers for the package code: big-endian writes on a BinaryWriter, an enum bit test, an eager
 * ForEach, a value computed once, and two read-only ICollection wrappers. LazyEnumerator pulls
 * items from one source enumerator only when asked and keeps them in a shared list. Several
 * enumerations over it replay the cached items and advance the source no further than the furthest
 * reader has gone. Its Count, Contains and CopyTo first drain the source through Completion, which
 * itself enumerates the wrapper with ForEach. LazyEnumerable forwards reads to an existing
 * collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace BrineFen.UniversalRobots.Internal
{
    static class BinaryWriterExtension
    {
        /// <summary>
        /// These writers emit big-endian bytes, the same order PackageReader expects.
        /// </summary>
        internal static void Write(this BinaryWriter bw, double value)
        {
            // GetBytes yields host byte order, so on little-endian hosts the array is reversed:
            // 1.0 has host bytes 00 00 00 00 00 00 F0 3F and goes out as 3F F0 00 00 00 00 00 00.
            var buffer = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(buffer);
            }
            // The byte-array overload writes the bytes as they are, with no length prefix.
            bw.Write(buffer);
        }
        internal static void Write(this BinaryWriter bw, int value)
        {
            var buffer = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(buffer);
            }
            bw.Write(buffer);
        }
        internal static void Write(this BinaryWriter bw, uint value)
        {
            var buffer = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(buffer);
            }
            bw.Write(buffer);
        }
        internal static void Write(this BinaryWriter bw, long value)
        {
            var buffer = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(buffer);
            }
            bw.Write(buffer);
        }
        internal static void Write(this BinaryWriter bw, ulong value)
        {
            var buffer = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(buffer);
            }
            bw.Write(buffer);
        }
        internal static void Write(this BinaryWriter bw, ushort value)
        {
            var buffer = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(buffer);
            }
            bw.Write(buffer);
        }
        internal static void Write(this BinaryWriter bw, short value)
        {
            var buffer = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(buffer);
            }
            bw.Write(buffer);
        }
    }
    static class Extensions
    {
        /// <summary>
        /// True when every bit set in flag is also set in value. Both are widened to Int64 so any
        /// integral enum compares: value 6 (0110) with flag 2 (0010) gives 6 &amp; 2 = 2, which
        /// equals the flag, so the result is true. A flag of 0 always yields true.
        /// </summary>
        public static bool HasTheFlag(this Enum value, Enum flag)
        {
            long valueLong = Convert.ToInt64(value);
            long flagLong = Convert.ToInt64(flag);
            return (valueLong & flagLong) == flagLong;
        }

        /// <summary>
        /// Runs action at once on each element in order, not deferred like a LINQ operator;
        /// Completion relies on this to drain a LazyEnumerator.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> values, Action<T> action)
        {
            foreach (var value in values)
            {
                action(value);
            }
        }
    }

    /// <summary>
    /// Runs the delegate on the first read of Result and returns the stored value afterwards, even
    /// when that value is null or default. If the delegate throws, the flag stays false and the
    /// next read calls it again.
    /// </summary>
    class LazyEvaluation<T>
    {
        readonly Func<T> ResultDelegate;

        bool LazyEvaluated;
        T LazyResult;

        public LazyEvaluation(Func<T> resultDelegate)
        {
            ResultDelegate = resultDelegate;
        }

        public T Result
        {
            get
            {
                if (!LazyEvaluated)
                {
                    LazyResult = ResultDelegate();
                    LazyEvaluated = true;
                }
                return LazyResult;
            }
        }
    }

    /// <summary>
    /// The source enumerator is created once in the constructor and shared by every cursor this
    /// collection hands out, so each source item is pulled only once and then served from
    /// IndividualValues.
    /// </summary>
    class LazyEnumerator<T> : ICollection<T>
    {
        readonly List<T> IndividualValues;
        readonly IEnumerator<T> InnerEnumerator;
        bool MaterlizationCompleted;

        public LazyEnumerator(IEnumerable<T> values)
        {
            IndividualValues = new List<T>();
            InnerEnumerator = values.GetEnumerator();
        }

        /// <summary>
        /// Pulls the rest of the source into the cache by running a no-op ForEach over this
        /// collection; once completed, later calls return at once.
        /// </summary>
        internal void Completion()
        {
            if (!MaterlizationCompleted)
            {

                this.ForEach(x => { });
                MaterlizationCompleted = true;
            }
        }

        /// <summary>
        /// Returns the cache as it stands without pulling more items, so it may hold only a prefix
        /// of the source.
        /// </summary>
        internal IEnumerable<T> EnumerateMaterializedValues()
        {
            return IndividualValues;
        }

        public void Add(T item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Count, Contains and CopyTo all call Completion first, so each of them reads the entire
        /// source.
        /// </summary>
        public bool Contains(T item)
        {
            Completion();
            return IndividualValues.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            Completion();
            IndividualValues.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get {
                Completion();
                return IndividualValues.Count;
            }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(T item)
        {
            throw new NotSupportedException();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new InnerEnumeratorClass(this);
        }

        /// <summary>
        /// A cursor over the parent's shared cache; Index starts at -1, so Current is valid only
        /// after MoveNext has returned true.
        /// </summary>
        class InnerEnumeratorClass : IEnumerator<T>
        {
            bool Disposed;
            int Index;
            readonly LazyEnumerator<T> Parent;

            internal InnerEnumeratorClass(LazyEnumerator<T> parent)
            {
                Index = -1;
                Parent = parent;
            }

            public T Current
            {
                get
                {
                    return Parent.IndividualValues[Index];
                }
            }

            public void Dispose()
            {
                if (!Disposed)
                {
                    Disposed = true;
                }
            }

            object System.Collections.IEnumerator.Current
            {
                get { return Current; }
            }

            /// <summary>
            /// Serves cached items first, then pulls one new item from the shared source and
            /// appends it. For source a,b,c: a first cursor stops after a and b, leaving the cache
            /// as [a,b]. A second cursor returns a and b from the cache at Index 0 and 1, then
            /// pulls c from the source as Index 2.
            /// </summary>
            public bool MoveNext()
            {
                if(Index + 1 < Parent.IndividualValues.Count)
                {
                    Index++;
                    return true;
                }
                else if (!Parent.MaterlizationCompleted && Parent.InnerEnumerator.MoveNext())
                {
                    Parent.IndividualValues.Add(Parent.InnerEnumerator.Current);
                    Index++;
                    return true;
                }
                else
                {
                    // Reached when both the cache and the source are used up; setting the flag
                    // stops later cursors from calling MoveNext on the finished source.
                    Parent.MaterlizationCompleted = true;
                    return false;
                }
            }

            public void Reset()
            {
                throw new NotSupportedException();
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// A read-only view over an existing collection: reads and enumeration go straight to Base,
    /// nothing is cached, and Add, Clear and Remove throw.
    /// </summary>
    class LazyEnumerable<T> : ICollection<T>
    {
        readonly ICollection<T> Base;

        public LazyEnumerable(ICollection<T> baseCollection)
        {
            Base = baseCollection;
        }

        public void Add(T item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(T item)
        {
            return Base.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            Base.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return Base.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(T item)
        {
            throw new NotSupportedException();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Base.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
