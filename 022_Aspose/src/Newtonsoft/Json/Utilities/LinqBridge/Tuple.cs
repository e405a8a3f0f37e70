/*
 * An immutable value pair that compares and hashes both members through
 * EqualityComparer<T>.Default and formats them with an invariant-culture format string taken from
 * StringTable.
 */
namespace Newtonsoft.Json.Utilities.LinqBridge
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    [Serializable]
    internal readonly struct Tuple<TFirst, TSecond> : IEquatable<Tuple<TFirst, TSecond>>
    {
        private readonly TFirst _mFirst;
        private readonly TSecond _mSecond;

        public Tuple(TFirst first, TSecond second)
        {
            _mFirst = first;
            _mSecond = second;
        }

        public TFirst GetFirst()
        {
            return _mFirst;
        }

        public TSecond GetSecond()
        {
            return _mSecond;
        }

        public override bool Equals(object other)
        {
            // This overload goes through ValueType.Equals, which compares the two fields itself
            // and does not call the typed Equals below.
            return other != null && other is Tuple<TFirst, TSecond> && base.Equals((Tuple<TFirst, TSecond>) other);
        }

        public bool Equals(Tuple<TFirst, TSecond> other)
        {
            return EqualityComparer<TFirst>.Default.Equals(other.GetFirst(), GetFirst()) && EqualityComparer<TSecond>.Default.Equals(other.GetSecond(), GetSecond());
        }

        public override int GetHashCode()
        {
            // Mixes the first member's hash into the seed before the second, so swapping the
            // members generally changes the result; a null member contributes 0.
            var hashCode = 2049903426;
            hashCode = hashCode * -1521134295 + EqualityComparer<TFirst>.Default.GetHashCode(GetFirst());
            return hashCode * -1521134295 + EqualityComparer<TSecond>.Default.GetHashCode(GetSecond());
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, StringTable.DecodeString(2109268399), GetFirst(), GetSecond());
        }
    }
}
