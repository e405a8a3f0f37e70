/*
 * Holds an optional double as a value type: a presence flag plus the stored number. Value throws
 * when the flag is unset, and the equality, hash and text members treat an absent instance like
 * null, returning true against null, a zero hash and empty text.
 */
using System;

using ZenbeMex.Lists;
using ZenbeMex.Tables;

namespace ZenbeMex.Fields.Expressions
{
    public struct NullableDouble
    {
        /// <summary>
        /// Only this constructor sets the flag; a default instance has HasValue false and stores
        /// 0.0.
        /// </summary>
        public NullableDouble(double value)
        {
            m_value = value;
            m_hasValue = true;
        }

        public bool HasValue => m_hasValue;

        public double Value
        {
            get
            {
                if (false == HasValue)
                    throw new InvalidOperationException(
                        ZenbeMex.NaturalLanguage.MessageProvider.GetGenericMessage(
                            ZenbeMex.NaturalLanguage.MessageId.NullableValueMissing));
                return m_value;
            }
        }

        /// <summary>
        /// Skips the presence check, so an absent instance yields its unset field, 0.0.
        /// </summary>
        public double GetValueOrDefault() => m_value;

        public double GetValueOrDefault(double defaultValue) => HasValue ? m_value : defaultValue;

        /// <summary>
        /// Two instances compare by presence and value; an instance without a value also equals
        /// null, and an instance with a value also compares against a boxed double.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other is NullableDouble)
            {
                NullableDouble that = (NullableDouble)other;
                // Absent instances are equal whatever they store; present ones use double.Equals,
                // so two NaN values count as equal.
                return HasValue == that.HasValue && (false == HasValue || m_value.Equals(that.m_value));
            }
            if (false == HasValue)
                return null == other;
            if (null == other)
                return false;
            // Only a boxed double can match; a boxed int 3 against 3.0 returns false.
            return m_value.Equals(other);
        }

        public override int GetHashCode()
        {
            if (false == HasValue)
                return 0;
            return m_value.GetHashCode();
        }

        public override string ToString()
        {
            if (false == HasValue)
                return string.Empty;
            return m_value.ToString();
        }

        private readonly bool m_hasValue;
        private readonly double m_value;
    }
}
