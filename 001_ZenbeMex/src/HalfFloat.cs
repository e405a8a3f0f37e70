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

    public unsafe HalfFloat(float d)
    {
        // The struct must be fully assigned before an instance method such as ToHalfBits can be
        // called.
        this = default(HalfFloat);
        // Reads the float's bits as an int without converting the value. Finite values that round
        // beyond 65504 throw here even without checking, but infinities and NaN do not.
        bits = this.ToHalfBits(*(int*)(&d));
    }

    public HalfFloat(float d, bool e) : this(d)
    {
        // The checks run after conversion, so they catch infinities, NaN, and values such as 65505
        // that round down into range.
        if (!e)
            return;

        if (d > MaxValue)
            throw new ArithmeticException(StringTable.Get(1247505941));

        if (d < -MaxValue)
            throw new ArithmeticException(StringTable.Get(1247505888));

        if (float.IsNaN(d))
            throw new ArithmeticException(StringTable.Get(1247505843));

        if (float.IsPositiveInfinity(d))
            throw new ArithmeticException(StringTable.Get(1247505802));

        if (float.IsNegativeInfinity(d))
            throw new ArithmeticException(StringTable.Get(1247505762));
    }

    public HalfFloat(double d) : this((float) d)
    {
    }

    public HalfFloat(double d, bool e) : this((float) d, e)
    {
    }

    //
    // Serialization methods
    //

    public HalfFloat(SerializationInfo d, StreamingContext e)
    {
        // This key must match the one written in GetObjectData.
        bits = (ushort) d.GetValue(StringTable.Get(1247505722), typeof(ushort));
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

    private ushort ToHalfBits(int d)
    {
        // Moves the sign from bit 31 to bit 15 and rebases the exponent from bias 127 to bias 15
        // (127 - 15 = 112). For 1.0f the float exponent 127 gives 15, so the result bits are
        // 15360.
        int e = (d >> 16) & 32768;
        int x = ((d >> 23) & 255) - 112;
        int y = d & 8388607;
        if (x <= 0) // Small magnitude or denormalized results
        {
            // Magnitudes below 2^-24 become a zero with the sign kept.
            if (x < -10) // Too small even for denormal result
                return (ushort) e;

            y = y | 8388608; // There is implicit bit for binary32 value now but none for binary16 denormal
            // This shift brings the 24-bit mantissa down to a subnormal. For 2^-24, x is -9 and
            // the shift is 23.
            int @as = 14 - x;

            int by = (1 << (@as - 1)) - 1;
            // Adding half minus one plus the lowest kept bit rounds half to even. The shift
            // applies to the whole sum, because + binds tighter than >>. For 2^-24 the result is
            // 1.
            int @do = (y >> @as) & 1;

            // Shift to actual half position
            y = y + by + @do >> @as;
            return (ushort) (e | y);
        }

        // 143 corresponds to float exponent 255, which means infinity or NaN.
        if (x == 143)
        {
            if (y == 0) // Positive or negative infinity
                return (ushort) (e | 31744);

            y >>= 13;
            // Shifting the mantissa down can leave zero, which would read as infinity, so bit 0 is
            // set to keep the result a NaN.
            return (ushort) ((e | 31744 | y) | (y != 0 ? 0 : 1)); // NaN; if mantissa is 0 then we have notsignaling NaN and half NaN has to have at least one bit in mantissa.
        }

        // Normalized result, round mantissa, see http://en.wikipedia.org/wiki/Rounding#Round_half_to_even
        y = y + 4095 + ((y >> 13) & 1);
        // The 4095 plus the lowest kept bit added above round the 13 dropped bits half to even. A
        // carry into bit 23 means the mantissa rounded up to the next power of two.
        if ((y & 8388608) != 0) // Mantissa overflow
        {
            y = 0;
            x++;
        }

        // Exponent 31 is reserved for infinity and NaN. So 65520 and above throw, while 65519
        // rounds to 65504.
        if (x > 30) // Maximum exponent
            throw new ArithmeticException(StringTable.Get(1247505719));

        return (ushort) (e | x << 10 | y >> 13);
    }

    public unsafe float ToSingle()
    {
        int d = this.ToSingleBits(bits);
        return *(float*)(&d);
    }

    /// <summary>
    /// The inverse of ToHalfBits, and exact, because every half value fits in a float.
    /// </summary>
    private int ToSingleBits(ushort d)
    {
        int e = (d >> 15) & 1;
        int x = (d >> 10) & 31;
        int y = d & 1023;

        if (x == 0)
        {
            if (y == 0)
            {
                return e << 31;
            }

            // Normalises a subnormal by shifting until the implicit bit 10 appears. Bits 1 ends at
            // -9, which becomes float exponent 103, i.e. 2^-24.
            while ((y & 1024) == 0)
            {
                y = y << 1;
                x--;
            }

            x++;
            y = y & ~1024;
        } else if (x == 31)
        {
            // 2139095040 is the float exponent mask. NaN payloads keep their bits, shifted up by
            // 13.
            if (y == 0)
                return (e << 31) | 2139095040;
            else
                return (e << 31) | 2139095040 | (y << 13);
        }

        x = x + 112;
        y = y << 13;
        return (e << 31) | (x << 23) | y;
    }

    public static explicit operator HalfFloat(float d)
    {
        return new HalfFloat(d);
    }

    public static explicit operator HalfFloat(double d)
    {
        return new HalfFloat(d);
    }

    public static implicit operator float(HalfFloat d)
    {
        return d.ToSingle();
    }

    public static implicit operator double(HalfFloat d)
    {
        // Converts through float, which holds every half value exactly.
        return d.ToSingle();
    }
    
    public void GetObjectData(SerializationInfo d, StreamingContext e)
    {
        d.AddValue(StringTable.Get(1247505722), bits);
    }

    /// <summary>
    /// Reads and writes the raw 16 bits.
    /// </summary>
    public void Read(BinaryReader d)
    {
        bits = d.ReadUInt16();
    }
    public void Write(BinaryWriter d)
    {
        d.Write(bits);
    }
    /// <summary>
    /// Returns true if half value is equal or almost equal to the other half value.
    /// </summary>
    /// <param name="d">the other half value.</param>
    /// <returns>true if equals, otherwise false.</returns>
    public bool Equals(HalfFloat d)
    {
        // Values one unit apart in their raw bits count as equal, so this equality is not
        // transitive.
        short e = (short) d.bits;
        short x = (short) bits;
        if (e < 0)
            e = (short) (32768 - e);

        if (x < 0)
            x = (short) (32768 - x);

        short y = Math.Abs((short) (e - x));
        if (y <= 1)
            return true;

        return false;
    }

    /// <summary>
    ///     Compares this object to another object, returning an integer that indicates the relationship.
    /// </summary>
    /// <param name="d"> An object to compare, or null. </param>
    /// <returns>
    ///     A signed number indicating the relative values of this instance and the d parameter.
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
    public int CompareTo(HalfFloat d)
    {
        // Uses float ordering, so a NaN sorts before every number.
        return ((float) this).CompareTo((float) d);
    }

    /// <summary>Returns a string representation of the current value.</summary>
    public override string ToString()
    {
        return ToSingle().ToString();
    }

    /// <summary>Formats the value of the current instance using the specified format.</summary>
    /// <param name="d">The format to use, or null to use the default format.</param>
    /// <param name="e">The provider to use to format the value, or null to use the formatting information of the current locale.</param>
    /// <returns>The value of the current instance in the specified format.</returns>
    public string ToString(string d, IFormatProvider e)
    {
        return ToSingle().ToString(d, e);
    }

    /// <summary>
    ///     Parses a half floating - point value from its string representation.
    /// </summary>
    /// <param name="d">The half floating - point value to convert, represented as a decimal string.</param>
    /// <returns>The half floating - point value that is equivalent to the value contained in s.</returns>.
    public static HalfFloat Parse(string d)
    {
        // Values that round beyond the half range throw ArithmeticException from the conversion.
        return (HalfFloat) float.Parse(d);
    }

    /// <summary>
    ///     Parses a half given a floating-point string representation encoded with a <see cref="T:System.Globalization.NumberStyles" /> value using a specified provider.
    /// </summary>
    /// <param name="d">The string representation.</param>
    /// <param name="e">number style</param>
    /// <param name="x">format provider</param>
    /// <returns>an half</returns>
    public static HalfFloat ParseWithStyle(string d, NumberStyles e, IFormatProvider x)
    {
        return (HalfFloat) float.Parse(d, e, x);
    }

    /// <summary>
    ///     Converts the <see cref="T:System.String" /> representation of a number to its half floating - point number equivalent.
    ///     A return value indicates whether the conversion succeeded or failed.
    /// </summary>
    /// <param name="d">A string containing a number to convert.</param>
    /// <param name="e">When this method returns, contains half floating - point equivalent to the d parameter, if the conversion succeeded.</param>
    /// <returns>true if s was converted successfully; otherwise, false.</returns>
    public static bool TryParse(string d, out HalfFloat e)
    {
        float @as;
        // When parsing fails, the out value is zero.
        bool by = float.TryParse(d, out @as);
        e = (HalfFloat) @as;
        return by;
    }

    /// <summary>
    ///     Converts the <see cref="T:System.String" /> representation of a number in a specified style and culture-specific format to its half floating - point number equivalent. A return value indicates whether the conversion succeeded or failed.
    /// </summary>
    /// <param name="d">A string containing a number to convert.</param>
    /// <param name="e">A bitwise combination of <see cref="T:System.Globalization.NumberStyles" /> values that indicates the style elements that can be present in s for the parse operation to succeed.</param>
    /// <param name="x"> An object that supplies culture-specific format information about s.</param>
    /// <param name="y">When this method returns, contains half floating - point equivalent to the d parameter, if the conversion succeeded.</param>
    /// <returns>true if s was converted successfully; otherwise, false.</returns>
    public static bool TryParseWithStyle(string d, NumberStyles e, IFormatProvider x, out HalfFloat y)
    {
        float @as;
        bool by = float.TryParse(d, e, x, out @as);
        y = (HalfFloat) @as;
        return by;
    }

    public static byte[] ToBytes(HalfFloat d)
    {
        // BitConverter uses the machine's byte order. FromBytes needs two bytes starting at offset
        // e.
        return BitConverter.GetBytes(d.bits);
    }

    public static HalfFloat FromBytes(byte[] d, int e)
    {
        HalfFloat x;
        x.bits = BitConverter.ToUInt16(d, e);
        return x;
    }
}
