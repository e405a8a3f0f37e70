/*
 * Throws standard argument and collection exceptions for guard checks. Each public ThrowIf method
 * tests its condition and calls a separate throwing helper only when the condition fails. The
 * internal Throw methods throw unconditionally. Messages are built through vFN and YFP.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenbeMex
{
    internal static class Guard
    {
        [JFM]
        internal static void ThrowKeyNotFound<TKey>(TKey key)
        {
            // The key is boxed so that any TKey can be passed into the message formatting.
            throw new KeyNotFoundException(vFN.b(vFN.r4(), (object)key));
        }

        [JFM]
        internal static void ThrowDuplicateKey<TKey>(TKey key)
        {
            // The second constructor argument sets the exception's ParamName.
            throw new ArgumentException(vFN.b(vFN.L4(), (object)key), YFP.O(-744941205));
        }

        [JFM]
        internal static void ThrowNoElements()
        {
            throw new InvalidOperationException(vFN.i4());
        }

        [JFM]
        internal static void ThrowLimitExceeded()
        {
            throw new ArgumentOutOfRangeException(YFP.O(-745851401));
        }

        [JFM]
        internal static void ThrowOutOfMemory()
        {
            throw new InvalidOperationException(vFN.f4());
        }

        /// <exception cref="T:System.ArgumentNullException">
        ///         <paramref name="param" /> is <see langword="null" />.
        ///       </exception>
        public static void ThrowIfNull([tFs] object param, string name)
        {
            // Because param is typed object, == is a reference comparison, and any == overload on
            // the argument's type plays no part.
            if (param == null)
                ThrowHelper(name);
        }

        [JFM]
        private static void ThrowHelper(string name)
        {
            throw new ArgumentNullException(name);
        }

        /// <exception cref="T:System.ArgumentOutOfRangeException">
        ///         <paramref name="value1" /> is negative.
        ///       </exception>
        public static void ThrowIfNegative(int value1, string name)
        {
            // Zero passes; only -1 and below throw.
            if (value1 < 0)
                ThrowHelper(value1, name);
        }

        [JFM]
        private static void ThrowHelper(int value, string name)
        {
            // Passes the offending value as ActualValue along with a formatted message.
            throw new ArgumentOutOfRangeException(name, (object)value, vFN.m(vFN.Q4(), name, (object)value));
        }

        /// <exception cref="T:System.ArgumentOutOfRangeException">
        ///         <paramref name="value1" /> is greater than <paramref name="value3" />.
        ///       </exception>
        public static void ThrowIfGreaterThan<T>(T value1, T value3, string name) where T : IComparable<T>
        {
            // Equal values pass: (5, 5, n) returns and (6, 5, n) throws. Only the sign of
            // CompareTo is used.
            if (value1.CompareTo(value3) > 0)
                ThrowGreaterThanHelper(value1, value3, name);
        }

        /// <exception cref="T:System.ArgumentOutOfRangeException">
        ///         <paramref name="value1" /> is less than <paramref name="value3" />.
        ///       </exception>
        public static void ThrowIfLessThan<T>(T value1, T value3, string name) where T : IComparable<T>
        {
            // This mirrors the greater-than check: (4, 5, n) throws and (5, 5, n) passes.
            if (value1.CompareTo(value3) < 0)
                ThrowLessThanHelper(value1, value3, name);
        }

        [JFM]
        private static void ThrowGreaterThanHelper<T>(T value, T value3, string name)
        {
            // The message receives the name, the value and the bound, in that order.
            throw new ArgumentOutOfRangeException(name, (object)value, vFN.O(vFN.H4(), name, (object)value, (object)value3));
        }

        [JFM]
        private static void ThrowLessThanHelper<T>(T value1, T value2, string name)
        {
            throw new ArgumentOutOfRangeException(name, (object)value1, vFN.O(vFN.a4(), name, (object)value1, (object)value2));
        }
    }
}
