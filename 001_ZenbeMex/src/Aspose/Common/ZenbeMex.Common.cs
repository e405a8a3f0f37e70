/*
 * Wraps each primitive numeric type and char in a small immutable struct that records whether a
 * value was supplied, much like a nullable value. Only the one-argument constructor sets the
 * presence flag, so default(...) or an uninitialised field gives an empty instance whose stored
 * value is zero. Value throws InvalidOperationException on an empty instance, while RawValue and
 * GetValueOrDefault read without throwing. Equality compares the presence flag and the stored
 * value together, and an empty instance hashes to 0. All twelve structs repeat the same members
 * and logic, differing only in the wrapped type and the message key passed to kpk.bwwy.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Aspose.Common
{
     /// <summary>
     /// Holds a byte and a flag telling whether it was set. The parameterless default is the empty
     /// state, with HasValue false and a stored byte of 0.
     /// </summary>
     [Serializable]
    internal struct NullableByte
    {
        public NullableByte(byte value)
        {
            mValue = value;
            // This assignment is the only way an instance becomes non-empty. Both fields are
            // readonly and there is no setter, so an instance never changes after construction.
            mHasValue = true;
        }

        public bool HasValue { get { return mHasValue; } }

        public byte Value
        {
            get
            {
                // Reading an empty instance throws here. Callers that want a fallback instead use
                // GetValueOrDefault or RawValue.
                if (!this.HasValue)
                    throw new InvalidOperationException(kpk.bwwy(-5904334));

                return mValue;
            }
        }

        /// <summary>
        /// Skips the HasValue check, so an empty instance yields 0 instead of throwing.
        /// </summary>
        public byte RawValue { get { return mValue; } }

        /// <summary>
        /// For example, default(NullableByte).GetValueOrDefault(7) returns 7, while new
        /// NullableByte(0).GetValueOrDefault(7) returns 0 because a value is present.
        /// </summary>
        public byte GetValueOrDefault(byte defaultValue)
        {
            if (this.HasValue)
                return mValue;

            return defaultValue;
        }

        public override bool Equals(object other)
        {
            // Only a boxed NullableByte reaches the typed overload. A boxed plain byte, or any
            // other type, compares unequal.
            return other is NullableByte && Equals((NullableByte)other);
        }

        public bool Equals(NullableByte other)
        {
            // The flag and the stored value must both match. Two default instances are equal, but
            // an empty instance never equals new NullableByte(0).
            return (this.HasValue == other.HasValue) && (mValue == other.mValue);
        }

        public bool Equals(byte other)
        {
            // An empty instance equals no byte, not even 0.
            if (!this.HasValue)
                return false;

            return mValue.Equals(other);
        }

        public override int GetHashCode()
        {
            // An empty instance hashes to 0, the same as a present 0. The two share a hash but
            // Equals still tells them apart through HasValue.
            if (!this.HasValue)
                return 0;

            return mValue.GetHashCode();
        }

        /// <summary>
        /// Meaningful only when mHasValue is true; otherwise it keeps the default of zero.
        /// </summary>
        private readonly byte mValue;
        private readonly bool mHasValue;
    }

     /// <summary>
     /// Same pattern for char. The empty state stores the '\0' character.
     /// </summary>
     [Serializable]
    internal struct NullableChar
    {
        public NullableChar(char value)
        {
            mValue = value;
            mHasValue = true;
        }

        public bool HasValue { get { return mHasValue; } }

        public char Value
        {
            get
            {
                // Throws on an empty instance, exactly as the byte variant does.
                if (!this.HasValue)
                    throw new InvalidOperationException(kpk.bwwy(-5904283));

                return mValue;
            }
        }

        /// <summary>
        /// On an empty instance this returns '\0', which cannot be told apart from a stored '\0'
        /// without checking HasValue.
        /// </summary>
        public char RawValue { get { return mValue; } }

        public char GetValueOrDefault(char defaultValue)
        {
            if (this.HasValue)
                return mValue;

            return defaultValue;
        }

        public override bool Equals(object other)
        {
            // A boxed char is not a NullableChar, so passing (object)'a' returns false even when
            // 'a' is stored. The Equals(char) overload handles that comparison.
            return other is NullableChar && Equals((NullableChar)other);
        }

        public bool Equals(NullableChar other)
        {
            return (this.HasValue == other.HasValue) && (mValue == other.mValue);
        }

        public bool Equals(char other)
        {
            // An empty instance matches no char.
            if (!this.HasValue)
                return false;

            return mValue.Equals(other);
        }

        public override int GetHashCode()
        {
            // An empty instance returns 0. A present value uses char's own hash.
            if (!this.HasValue)
                return 0;

            return mValue.GetHashCode();
        }

        private readonly char mValue;
        private readonly bool mHasValue;
    }

     /// <summary>
     /// Same pattern for decimal. Equality here is numeric rather than by representation.
     /// </summary>
     [Serializable]
    internal struct NullableDecimal
    {
        public NullableDecimal(decimal value)
        {
            mValue = value;
            mHasValue = true;
        }

        public bool HasValue { get { return mHasValue; } }

        public decimal Value
        {
            get
            {
                if (!this.HasValue)
                    throw new InvalidOperationException(kpk.bwwy(-5904308));

                return mValue;
            }
        }

        public decimal RawValue { get { return mValue; } }

        public decimal GetValueOrDefault(decimal defaultValue)
        {
            if (this.HasValue)
                return mValue;

            return defaultValue;
        }

        public override bool Equals(object other)
        {
            return other is NullableDecimal && Equals((NullableDecimal)other);
        }

        public bool Equals(NullableDecimal other)
        {
            // On decimal, == compares numeric value, so new NullableDecimal(1.0m) equals new
            // NullableDecimal(1.00m) even though their scales differ.
            return (this.HasValue == other.HasValue) && (mValue == other.mValue);
        }

        public bool Equals(decimal other)
        {
            if (!this.HasValue)
                return false;

            // decimal.Equals is numeric as well, so Equals(1.00m) is true for a stored 1.0m.
            return mValue.Equals(other);
        }

        public override int GetHashCode()
        {
            if (!this.HasValue)
                return 0;

            return mValue.GetHashCode();
        }

        private readonly decimal mValue;
        private readonly bool mHasValue;
    }

     /// <summary>
     /// Same pattern for double. The two Equals overloads differ in how they treat NaN.
     /// </summary>
     [Serializable]
    internal struct NullableDouble
    {
        public NullableDouble(double value)
        {
            mValue = value;
            mHasValue = true;
        }

        public bool HasValue { get { return mHasValue; } }

        public double Value
        {
            get
            {
                if (!this.HasValue)
                    throw new InvalidOperationException(kpk.bwwy(-5903952));

                return mValue;
            }
        }

        public double RawValue { get { return mValue; } }

        public double GetValueOrDefault(double defaultValue)
        {
            if (this.HasValue)
                return mValue;

            return defaultValue;
        }

        public override bool Equals(object other)
        {
            return other is NullableDouble && Equals((NullableDouble)other);
        }

        public bool Equals(NullableDouble other)
        {
            // Under ==, NaN never equals NaN and 0.0 equals -0.0. Two instances that both hold NaN
            // therefore compare unequal here.
            return (this.HasValue == other.HasValue) && (mValue == other.mValue);
        }

        public bool Equals(double other)
        {
            if (!this.HasValue)
                return false;

            // Unlike ==, double.Equals treats NaN as equal to NaN. Equals(double.NaN) is true on
            // an instance holding NaN, even though comparing two such instances with the typed
            // overload above is false.
            return mValue.Equals(other);
        }

        public override int GetHashCode()
        {
            if (!this.HasValue)
                return 0;

            return mValue.GetHashCode();
        }

        private readonly double mValue;
        private readonly bool mHasValue;
    }

     /// <summary>
     /// Same pattern for Int16. Negative values are stored unchanged.
     /// </summary>
     [Serializable]
    internal struct NullableInt16
    {
        public NullableInt16(Int16 value)
        {
            mValue = value;
            mHasValue = true;
        }

        public bool HasValue { get { return mHasValue; } }

        public Int16 Value
        {
            get
            {
                if (!this.HasValue)
                    throw new InvalidOperationException(kpk.bwwy(-5903899));

                return mValue;
            }
        }

        public Int16 RawValue { get { return mValue; } }

        public Int16 GetValueOrDefault(Int16 defaultValue)
        {
            if (this.HasValue)
                return mValue;

            return defaultValue;
        }

        public override bool Equals(object other)
        {
            return other is NullableInt16 && Equals((NullableInt16)other);
        }

        public bool Equals(NullableInt16 other)
        {
            // Matching flags and values are both required, so default(NullableInt16) is not equal
            // to new NullableInt16(0).
            return (this.HasValue == other.HasValue) && (mValue == other.mValue);
        }

        public bool Equals(Int16 other)
        {
            if (!this.HasValue)
                return false;

            return mValue.Equals(other);
        }

        public override int GetHashCode()
        {
            if (!this.HasValue)
                return 0;

            // Empty instances return 0. Present values use Int16's own hash.
            return mValue.GetHashCode();
        }

        private readonly Int16 mValue;
        private readonly bool mHasValue;
    }

     /// <summary>
     /// Same pattern for Int32.
     /// </summary>
     [Serializable]
    internal struct NullableInt32
    {
        public NullableInt32(Int32 value)
        {
            mValue = value;
            mHasValue = true;
        }

        public bool HasValue { get { return mHasValue; } }

        public Int32 Value
        {
            get
            {
                if (!this.HasValue)
                    throw new InvalidOperationException(kpk.bwwy(-5903921));

                return mValue;
            }
        }

        public Int32 RawValue { get { return mValue; } }

        /// <summary>
        /// For example, default(NullableInt32).GetValueOrDefault(-1) returns -1, and new
        /// NullableInt32(42).GetValueOrDefault(-1) returns 42.
        /// </summary>
        public Int32 GetValueOrDefault(Int32 defaultValue)
        {
            if (this.HasValue)
                return mValue;

            return defaultValue;
        }

        public override bool Equals(object other)
        {
            return other is NullableInt32 && Equals((NullableInt32)other);
        }

        public bool Equals(NullableInt32 other)
        {
            return (this.HasValue == other.HasValue) && (mValue == other.mValue);
        }

        public bool Equals(Int32 other)
        {
            if (!this.HasValue)
                return false;

            return mValue.Equals(other);
        }

        public override int GetHashCode()
        {
            if (!this.HasValue)
                return 0;

            // Int32's hash is the value itself, so new NullableInt32(5) hashes to 5. An empty
            // instance and new NullableInt32(0) both hash to 0.
            return mValue.GetHashCode();
        }

        private readonly Int32 mValue;
        private readonly bool mHasValue;
    }

     /// <summary>
     /// Same pattern for Int64.
     /// </summary>
     [Serializable]
    internal struct NullableInt64
    {
        public NullableInt64(Int64 value)
        {
            mValue = value;
            mHasValue = true;
        }

        public bool HasValue { get { return mHasValue; } }

        public Int64 Value
        {
            get
            {
                if (!this.HasValue)
                    throw new InvalidOperationException(kpk.bwwy(-5904079));

                return mValue;
            }
        }

        public Int64 RawValue { get { return mValue; } }

        public Int64 GetValueOrDefault(Int64 defaultValue)
        {
            if (this.HasValue)
                return mValue;

            return defaultValue;
        }

        public override bool Equals(object other)
        {
            return other is NullableInt64 && Equals((NullableInt64)other);
        }

        public bool Equals(NullableInt64 other)
        {
            // Two default instances compare equal because both store 0 with the flag false.
            return (this.HasValue == other.HasValue) && (mValue == other.mValue);
        }

        public bool Equals(Int64 other)
        {
            if (!this.HasValue)
                return false;

            return mValue.Equals(other);
        }

        public override int GetHashCode()
        {
            if (!this.HasValue)
                return 0;

            // Empty instances return 0. Present values use Int64's own hash.
            return mValue.GetHashCode();
        }

        private readonly Int64 mValue;
        private readonly bool mHasValue;
    }

     /// <summary>
     /// Same pattern for sbyte. The empty state stores 0, which sits in the middle of the range
     /// -128 to 127.
     /// </summary>
     [Serializable]
    internal struct NullableSByte
    {
        public NullableSByte(sbyte value)
        {
            mValue = value;
            mHasValue = true;
        }

        public bool HasValue { get { return mHasValue; } }

        public sbyte Value
        {
            get
            {
                if (!this.HasValue)
                    throw new InvalidOperationException(kpk.bwwy(-5904101));

                return mValue;
            }
        }

        public sbyte RawValue { get { return mValue; } }

        public sbyte GetValueOrDefault(sbyte defaultValue)
        {
            if (this.HasValue)
                return mValue;

            return defaultValue;
        }

        public override bool Equals(object other)
        {
            return other is NullableSByte && Equals((NullableSByte)other);
        }

        public bool Equals(NullableSByte other)
        {
            return (this.HasValue == other.HasValue) && (mValue == other.mValue);
        }

        public bool Equals(sbyte other)
        {
            // An empty instance matches no sbyte, including 0.
            if (!this.HasValue)
                return false;

            return mValue.Equals(other);
        }

        public override int GetHashCode()
        {
            if (!this.HasValue)
                return 0;

            return mValue.GetHashCode();
        }

        private readonly sbyte mValue;
        private readonly bool mHasValue;
    }

      /// <summary>
      /// Same pattern for float. NaN behaves as in the double variant.
      /// </summary>
      [Serializable]
    internal struct NullableSingle
    {
        public NullableSingle(float value)
        {
            mValue = value;
            mHasValue = true;
        }

        public bool HasValue { get { return mHasValue; } }

        public float Value
        {
            get
            {
                if (!this.HasValue)
                    throw new InvalidOperationException(kpk.bwwy(-5904051));

                return mValue;
            }
        }

        public float RawValue { get { return mValue; } }

        public float GetValueOrDefault(float defaultValue)
        {
            if (this.HasValue)
                return mValue;

            return defaultValue;
        }

        public override bool Equals(object other)
        {
            return other is NullableSingle && Equals((NullableSingle)other);
        }

        public bool Equals(NullableSingle other)
        {
            // As with double, == makes two stored NaN values unequal and treats 0.0f and -0.0f as
            // equal.
            return (this.HasValue == other.HasValue) && (mValue == other.mValue);
        }

        public bool Equals(float other)
        {
            if (!this.HasValue)
                return false;

            // float.Equals treats NaN as equal to NaN, so this overload can return true where the
            // instance comparison above returns false.
            return mValue.Equals(other);
        }

        public override int GetHashCode()
        {
            if (!this.HasValue)
                return 0;

            return mValue.GetHashCode();
        }

        private readonly float mValue;
        private readonly bool mHasValue;
    }

      /// <summary>
      /// Same pattern for UInt16.
      /// </summary>
      [Serializable]
    internal struct NullableUInt16
    {
        public NullableUInt16(UInt16 value)
        {
            mValue = value;
            mHasValue = true;
        }

        public bool HasValue { get { return mHasValue; } }

        public UInt16 Value
        {
            get
            {
                if (!this.HasValue)
                    throw new InvalidOperationException(kpk.bwwy(-5902666));

                return mValue;
            }
        }

        public UInt16 RawValue { get { return mValue; } }

        public UInt16 GetValueOrDefault(UInt16 defaultValue)
        {
            if (this.HasValue)
                return mValue;

            return defaultValue;
        }

        public override bool Equals(object other)
        {
            return other is NullableUInt16 && Equals((NullableUInt16)other);
        }

        public bool Equals(NullableUInt16 other)
        {
            return (this.HasValue == other.HasValue) && (mValue == other.mValue);
        }

        public bool Equals(UInt16 other)
        {
            // An empty instance matches no value, not even 0.
            if (!this.HasValue)
                return false;

            return mValue.Equals(other);
        }

        public override int GetHashCode()
        {
            if (!this.HasValue)
                return 0;

            return mValue.GetHashCode();
        }

        private readonly UInt16 mValue;
        private readonly bool mHasValue;
    }

      /// <summary>
      /// Same pattern for UInt32.
      /// </summary>
      [Serializable]
    internal struct NullableUInt32
    {
        public NullableUInt32(UInt32 value)
        {
            mValue = value;
            mHasValue = true;
        }

        public bool HasValue { get { return mHasValue; } }

        public UInt32 Value
        {
            get
            {
                if (!this.HasValue)
                    throw new InvalidOperationException(kpk.bwwy(-5902693));

                return mValue;
            }
        }

        public UInt32 RawValue { get { return mValue; } }

        /// <summary>
        /// Returns the supplied default only when no value was set. A stored 0 is returned as is.
        /// </summary>
        public UInt32 GetValueOrDefault(UInt32 defaultValue)
        {
            if (this.HasValue)
                return mValue;

            return defaultValue;
        }

        public override bool Equals(object other)
        {
            return other is NullableUInt32 && Equals((NullableUInt32)other);
        }

        public bool Equals(NullableUInt32 other)
        {
            return (this.HasValue == other.HasValue) && (mValue == other.mValue);
        }

        public bool Equals(UInt32 other)
        {
            if (!this.HasValue)
                return false;

            return mValue.Equals(other);
        }

        public override int GetHashCode()
        {
            if (!this.HasValue)
                return 0;

            return mValue.GetHashCode();
        }

        private readonly UInt32 mValue;
        private readonly bool mHasValue;
    }

      /// <summary>
      /// Same pattern for UInt64, the last of the twelve.
      /// </summary>
      [Serializable]
    internal struct NullableUInt64
    {
        public NullableUInt64(UInt64 value)
        {
            mValue = value;
            mHasValue = true;
        }

        public bool HasValue { get { return mHasValue; } }

        public UInt64 Value
        {
            get
            {
                if (!this.HasValue)
                    throw new InvalidOperationException(kpk.bwwy(-5902644));

                return mValue;
            }
        }

        public UInt64 RawValue { get { return mValue; } }

        public UInt64 GetValueOrDefault(UInt64 defaultValue)
        {
            if (this.HasValue)
                return mValue;

            return defaultValue;
        }

        public override bool Equals(object other)
        {
            return other is NullableUInt64 && Equals((NullableUInt64)other);
        }

        public bool Equals(NullableUInt64 other)
        {
            // The flag and the value must both match. Empty and present-zero instances stay
            // distinct.
            return (this.HasValue == other.HasValue) && (mValue == other.mValue);
        }

        public bool Equals(UInt64 other)
        {
            if (!this.HasValue)
                return false;

            return mValue.Equals(other);
        }

        public override int GetHashCode()
        {
            if (!this.HasValue)
                return 0;

            // Empty instances return 0. Present values use UInt64's own hash.
            return mValue.GetHashCode();
        }

        /// <summary>
        /// Meaningful only when mHasValue is true; otherwise it stays 0.
        /// </summary>
        private readonly UInt64 mValue;
        private readonly bool mHasValue;
    }
}
