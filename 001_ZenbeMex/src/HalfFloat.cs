using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// An IEEE 754 binary16 value held as raw bits: 1 sign bit, 5 exponent bits with bias 15, and 10
/// mantissa bits.
/// </summary>
[Serializable]
internal struct HalfFloat : ISerializable, IComparable<HalfFloat>, IFormattable, IEquatable<HalfFloat>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ushort bits;

    //
    // Constructors
    //

    public unsafe HalfFloat(float value)
    {
        // The struct must be fully assigned before an instance method such as ToHalfBits can be
        // called.
        this = default(HalfFloat);
        // Reads the float's bits as an int without converting the value. Finite values that round
        // beyond 65504 throw here even without checking, but infinities and NaN do not.
        bits = this.ToHalfBits(*(int*)(&value));
    }

    public HalfFloat(float value, bool rangeCheck) : this(value)
    {
        // The checks run after conversion, so they catch infinities, NaN, and values such as 65505
        // that round down into range.
        if (!rangeCheck)
            return;

        if (value > MaxValue)
            throw new ArithmeticException(StringTable.Get(1247505941));

        if (value < -MaxValue)
            throw new ArithmeticException(StringTable.Get(1247505888));

        if (float.IsNaN(value))
            throw new ArithmeticException(StringTable.Get(1247505843));

        if (float.IsPositiveInfinity(value))
            throw new ArithmeticException(StringTable.Get(1247505802));

        if (float.IsNegativeInfinity(value))
            throw new ArithmeticException(StringTable.Get(1247505762));
    }

    public HalfFloat(double value) : this((float) value)
    {
    }

    public HalfFloat(double value, bool rangeCheck) : this((float) value, rangeCheck)
    {
    }

    //
    // Serialization methods
    //

    public HalfFloat(SerializationInfo info, StreamingContext context)
    {
        // This key must match the one written in GetObjectData.
        bits = (ushort) info.GetValue(StringTable.Get(1247505722), typeof(ushort));
    }

    /// <summary>Binary size of Half type</summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int Radix = 2;

    /// <summary>Smallest positive half</summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly float MinSubnormal = 5.9604645e-08f;

    /// <summary>Smallest positive normalized half</summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly float MinNormal = 6.1035156e-05f;

    /// <summary>Largest positive half</summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly float MaxValue = 65504f;

    /// <summary>Smallest positive e for which half (1.0 + e) != half (1.0)</summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly float Epsilon = 0.00097656f;

    public bool IsZero()
    {
        // Counts both positive and negative zero.
        return bits == 0 || bits == 32768;
    }

    public bool IsNaN()
    {
        // True when all exponent bits are set and the mantissa is nonzero. An all-zero mantissa
        // with that exponent is an infinity.
        return (bits & 31744) == 31744 && (bits & 1023) != 0;
    }

    public bool IsPositiveInfinity()
    {
        return bits == 31744;
    }

    public bool IsNegativeInfinity()
    {
        return bits == 64512;
    }

    private ushort ToHalfBits(int singleBits)
    {
        // Moves the sign from bit 31 to bit 15 and rebases the exponent from bias 127 to bias 15
        // (127 - 15 = 112). For 1.0f the float exponent 127 gives 15, so the result bits are
        // 15360.
        int sign = (singleBits >> 16) & 32768;
        int exponent = ((singleBits >> 23) & 255) - 112;
        int mantissa = singleBits & 8388607;
        if (exponent <= 0) // Small magnitude or denormalized results
        {
            // Magnitudes below 2^-24 become a zero with the sign kept.
            if (exponent < -10) // Too small even for denormal result
                return (ushort) sign;

            mantissa = mantissa | 8388608; // There is implicit bit for binary32 value now but none for binary16 denormal
            // This shift brings the 24-bit mantissa down to a subnormal. For 2^-24, exponent is -9 and
            // the shift is 23.
            int shift = 14 - exponent;

            int roundingBias = (1 << (shift - 1)) - 1;
            // Adding half minus one plus the lowest kept bit rounds half to even. The shift
            // applies to the whole sum, because + binds tighter than >>. For 2^-24 the result is
            // 1.
            int lowBit = (mantissa >> shift) & 1;

            // Shift to actual half position
            mantissa = mantissa + roundingBias + lowBit >> shift;
            return (ushort) (sign | mantissa);
        }

        // 143 corresponds to float exponent 255, which means infinity or NaN.
        if (exponent == 143)
        {
            if (mantissa == 0) // Positive or negative infinity
                return (ushort) (sign | 31744);

            mantissa >>= 13;
            // Shifting the mantissa down can leave zero, which would read as infinity, so bit 0 is
            // set to keep the result a NaN.
            return (ushort) ((sign | 31744 | mantissa) | (mantissa != 0 ? 0 : 1)); // NaN; if mantissa is 0 then we have notsignaling NaN and half NaN has to have at least one bit in mantissa.
        }

        // Normalized result, round mantissa, see http://en.wikipedia.org/wiki/Rounding#Round_half_to_even
        mantissa = mantissa + 4095 + ((mantissa >> 13) & 1);
        // The 4095 plus the lowest kept bit added above round the 13 dropped bits half to even. A
        // carry into bit 23 means the mantissa rounded up to the next power of two.
        if ((mantissa & 8388608) != 0) // Mantissa overflow
        {
            mantissa = 0;
            exponent++;
        }

        // Exponent 31 is reserved for infinity and NaN. So 65520 and above throw, while 65519
        // rounds to 65504.
        if (exponent > 30) // Maximum exponent
            throw new ArithmeticException(StringTable.Get(1247505719));

        return (ushort) (sign | exponent << 10 | mantissa >> 13);
    }

    public unsafe float ToSingle()
    {
        int singleBits = this.ToSingleBits(bits);
        return *(float*)(&singleBits);
    }

    /// <summary>
    /// The inverse of ToHalfBits, and exact, because every half value fits in a float.
    /// </summary>
    private int ToSingleBits(ushort halfBits)
    {
        int sign = (halfBits >> 15) & 1;
        int exponent = (halfBits >> 10) & 31;
        int mantissa = halfBits & 1023;

        if (exponent == 0)
        {
            if (mantissa == 0)
            {
                return sign << 31;
            }

            // Normalises a subnormal by shifting until the implicit bit 10 appears. Bits 1 ends at
            // -9, which becomes float exponent 103, i.e. 2^-24.
            while ((mantissa & 1024) == 0)
            {
                mantissa = mantissa << 1;
                exponent--;
            }

            exponent++;
            mantissa = mantissa & ~1024;
        } else if (exponent == 31)
        {
            // 2139095040 is the float exponent mask. NaN payloads keep their bits, shifted up by
            // 13.
            if (mantissa == 0)
                return (sign << 31) | 2139095040;
            else
                return (sign << 31) | 2139095040 | (mantissa << 13);
        }

        exponent = exponent + 112;
        mantissa = mantissa << 13;
        return (sign << 31) | (exponent << 23) | mantissa;
    }

    public static explicit operator HalfFloat(float value)
    {
        return new HalfFloat(value);
    }

    public static explicit operator HalfFloat(double value)
    {
        return new HalfFloat(value);
    }

    public static implicit operator float(HalfFloat value)
    {
        return value.ToSingle();
    }

    public static implicit operator double(HalfFloat value)
    {
        // Converts through float, which holds every half value exactly.
        return value.ToSingle();
    }
    
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(StringTable.Get(1247505722), bits);
    }

    /// <summary>
    /// Reads and writes the raw 16 bits.
    /// </summary>
    public void Read(BinaryReader reader)
    {
        bits = reader.ReadUInt16();
    }
    public void Write(BinaryWriter writer)
    {
        writer.Write(bits);
    }
    /// <summary>
    /// Returns true if half value is equal or almost equal to the other half value.
    /// </summary>
    /// <param name="other">the other half value.</param>
    /// <returns>true if equals, otherwise false.</returns>
    public bool Equals(HalfFloat other)
    {
        // Values one unit apart in their raw bits count as equal, so this equality is not
        // transitive.
        short otherBits = (short) other.bits;
        short thisBits = (short) bits;
        if (otherBits < 0)
            otherBits = (short) (32768 - otherBits);

        if (thisBits < 0)
            thisBits = (short) (32768 - thisBits);

        short difference = Math.Abs((short) (otherBits - thisBits));
        if (difference <= 1)
            return true;

        return false;
    }

    /// <summary>
    ///     Compares this object to another object, returning an integer that indicates the relationship.
    /// </summary>
    /// <param name="other"> An object to compare, or null. </param>
    /// <returns>
    ///     A signed number indicating the relative values of this instance and the other parameter.
    ///     <list type="table"><listheader><term> Return Value </term><description> Description </description></listheader><item>
    ///         <term> Less than zero </term>
    ///         <description> This instance is less than the value parameter. </description>
    ///     </item><item>
    ///         <term> Zero </term>
    ///         <description> This instance is equal to the value parameter. </description>
    ///     </item><item>
    ///         <term> Greater than zero </term>
    ///         <description> This instance is greater than the value parameter, or value is null. </description>
    ///     </item></list>
    /// </returns>
    public int CompareTo(HalfFloat other)
    {
        // Uses float ordering, so a NaN sorts before every number.
        return ((float) this).CompareTo((float) other);
    }

    /// <summary>Returns a string representation of the current value.</summary>
    public override string ToString()
    {
        return ToSingle().ToString();
    }

    /// <summary>Formats the value of the current instance using the specified format.</summary>
    /// <param name="format">The format to use, or null to use the default format.</param>
    /// <param name="formatProvider">The provider to use to format the value, or null to use the formatting information of the current locale.</param>
    /// <returns>The value of the current instance in the specified format.</returns>
    public string ToString(string format, IFormatProvider formatProvider)
    {
        return ToSingle().ToString(format, formatProvider);
    }

    /// <summary>
    ///     Parses a half floating - point value from its string representation.
    /// </summary>
    /// <param name="text">The half floating - point value to convert, represented as a decimal string.</param>
    /// <returns>The half floating - point value that is equivalent to the value contained in s.</returns>.
    public static HalfFloat Parse(string text)
    {
        // Values that round beyond the half range throw ArithmeticException from the conversion.
        return (HalfFloat) float.Parse(text);
    }

    /// <summary>
    ///     Parses a half given a floating-point string representation encoded with a <see cref="T:System.Globalization.NumberStyles" /> value using a specified provider.
    /// </summary>
    /// <param name="text">The string representation.</param>
    /// <param name="style">number style</param>
    /// <param name="provider">format provider</param>
    /// <returns>an half</returns>
    public static HalfFloat ParseWithStyle(string text, NumberStyles style, IFormatProvider provider)
    {
        return (HalfFloat) float.Parse(text, style, provider);
    }

    /// <summary>
    ///     Converts the <see cref="T:System.String" /> representation of a number to its half floating - point number equivalent.
    ///     A return value indicates whether the conversion succeeded or failed.
    /// </summary>
    /// <param name="text">A string containing a number to convert.</param>
    /// <param name="result">When this method returns, contains half floating - point equivalent to the text parameter, if the conversion succeeded.</param>
    /// <returns>true if s was converted successfully; otherwise, false.</returns>
    public static bool TryParse(string text, out HalfFloat result)
    {
        float single;
        // When parsing fails, the out value is zero.
        bool parsed = float.TryParse(text, out single);
        result = (HalfFloat) single;
        return parsed;
    }

    /// <summary>
    ///     Converts the <see cref="T:System.String" /> representation of a number in a specified style and culture-specific format to its half floating - point number equivalent. A return value indicates whether the conversion succeeded or failed.
    /// </summary>
    /// <param name="text">A string containing a number to convert.</param>
    /// <param name="style">A bitwise combination of <see cref="T:System.Globalization.NumberStyles" /> values that indicates the style elements that can be present in s for the parse operation to succeed.</param>
    /// <param name="provider"> An object that supplies culture-specific format information about s.</param>
    /// <param name="result">When this method returns, contains half floating - point equivalent to the text parameter, if the conversion succeeded.</param>
    /// <returns>true if s was converted successfully; otherwise, false.</returns>
    public static bool TryParseWithStyle(string text, NumberStyles style, IFormatProvider provider, out HalfFloat result)
    {
        float single;
        bool parsed = float.TryParse(text, style, provider, out single);
        result = (HalfFloat) single;
        return parsed;
    }

    public static byte[] ToBytes(HalfFloat value)
    {
        // BitConverter uses the machine's byte order. FromBytes needs two bytes starting at the
        // given offset.
        return BitConverter.GetBytes(value.bits);
    }

    public static HalfFloat FromBytes(byte[] bytes, int offset)
    {
        HalfFloat result;
        result.bits = BitConverter.ToUInt16(bytes, offset);
        return result;
    }
}
