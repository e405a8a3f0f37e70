using System;
using System.IO;
using System.Runtime.Serialization;
using System.Globalization;

/// <summary>
/// 16-bit floating-point structure.
/// </summary>
[Serializable]
internal struct HalfPrecision : ISerializable, IComparable<HalfPrecision>, IFormattable, IEquatable<HalfPrecision>
{
    /// <summary>
    /// Creates new <see cref="HalfPrecision"/> from a <see cref="float"/>
    /// </summary>
    /// <param name="value"><see cref="float"/> value to convert</param>
    public unsafe HalfPrecision(float value)
    {
        // Clearing the struct first satisfies definite assignment before the private helper is
        // called.
        this = new HalfPrecision();
        // Reinterprets the float's raw IEEE bits without any numeric conversion.
        bits = FromSingleBits(*(int*)&value);
    }

    /// <summary>
    /// Creates new <see cref="HalfPrecision"/> from a <see cref="float"/>
    /// </summary>
    /// <param name="value"><see cref="float"/> value to convert</param>
    /// <param name="rangeCheck">Indicates whether the value is checked before the conversion is done</param>
    /// <exception cref="ArithmeticException">thrown if <paramref name="value">float value</paramref> is invalid for this structure</exception>
    public HalfPrecision(float value, bool rangeCheck) : this(value)
    {
        // The checks run after the conversion in this(value). A value that overflows during
        // rounding therefore throws from FromSingleBits first.
        if (rangeCheck)
        {
            if (value > MaxValue)
                throw new ArithmeticException(StringTable2.Lookup(-2076552040));
            if (value < -MaxValue)
                throw new ArithmeticException(StringTable2.Lookup(-2076552021));
            if (float.IsNaN(value))
                throw new ArithmeticException(StringTable2.Lookup(-2076551994));
            if (float.IsPositiveInfinity(value))
                throw new ArithmeticException(StringTable2.Lookup(-2076551395));
            if (float.IsNegativeInfinity(value))
                throw new ArithmeticException(StringTable2.Lookup(-2076551371));
        }
    }

    /// <summary>
    /// Creates new <see cref="HalfPrecision"/> from a <see cref="double"/>
    /// </summary>
    /// <param name="value"><see cref="double"/> value to convert</param>
    public HalfPrecision(double value) : this((float)value)
    {
    }

    /// <summary>
    /// Creates new <see cref="HalfPrecision"/> from a <see cref="double"/>
    /// </summary>
    /// <param name="value"><see cref="double"/> value to convert</param>
    /// <param name="rangeCheck">Indicates whether the value is checked before the conversion is done</param>
    /// <exception cref="ArithmeticException">thrown if <paramref name="value">double value</paramref> is invalid for this structure</exception>
    public HalfPrecision(double value, bool rangeCheck) : this((float)value, rangeCheck)
    {
    }

    /// <summary>
    /// Creates new <see cref="HalfPrecision"/> structure from serialized data.
    /// </summary>
    /// <param name="info">Deserialization Info</param>
    /// <param name="context">Deserialization Context</param>
    public HalfPrecision(SerializationInfo info, StreamingContext context)
    {
        bits = (ushort)info.GetValue(StringTable2.Lookup(-2076551347), typeof(ushort));
    }

    /// <summary>
    /// The size of a <see cref="HalfPrecision"/> instance in bytes.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int SizeInBytes = 2;

    /// <summary>
    /// The smallest number that can be represented by a <see cref="HalfPrecision"/> instance.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly float MinSubnormal = 5.9604645e-8f;

    /// <summary>
    /// The smallest positive number that can be represented by a normalized <see cref="HalfPrecision"/> instance.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly float MinNormal = 6.1035156e-5f;

    /// <summary>
    /// The largest number that can be represented by a <see cref="HalfPrecision"/> instance.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly float MaxValue = 65504f;

    /// <summary>
    /// The difference between the smallest representable number greater than 1 and 1.<br/>
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly float Epsilon = 0.00097656f;

    /// <summary>
    /// Checks whether this <see cref="HalfPrecision"/> is positive or negative zero
    /// </summary>
    /// <returns><b>true</b> if this is a zero value, <b>false</b> else</returns>
    public bool IsZero()
    {
        // 0x8000 is negative zero.
        return bits == 0x0 || bits == 0x8000;
    }

    /// <summary>
    /// Checks whether this <see cref="HalfPrecision"/> is not a number
    /// </summary>
    public bool IsNaN()
    {
        // All-ones exponent with a non-zero mantissa means NaN.
        return (bits & 0x7C00) == 0x7C00 && (bits & 0x3FF) != 0;
    }

    /// <summary>
    /// Checks whether this <see cref="HalfPrecision"/> is a positive infinity
    /// </summary>
    public bool IsPositiveInfinity()
    {
        return bits == 0x7C00;
    }

    /// <summary>
    /// Checks whether this <see cref="HalfPrecision"/> is a negative infinity
    /// </summary>
    public bool IsNegativeInfinity()
    {
        return bits == 0xFC00;
    }

    /// <summary>
    /// Converts a <see cref="float"/> value to a <see cref="HalfPrecision"/>
    /// </summary>
    /// <param name="value">Value to convert</param>
    /// <returns>The converted <see cref="HalfPrecision">half value</see></returns>
    private ushort FromSingleBits(int value)
    {
        // The sign moves from bit 31 to bit 15. The exponent is rebiased from 127 to 15 by
        // subtracting 0x70, which is 112.
        int sign = (value >> 16) & 0x8000;
        int exponent = ((value >> 23) & 0xFF) - 0x70;
        int mantissa = value & 0x7FFFFF;
        ushort result;

        // A result exponent of 0 or less is a subnormal or zero result.
        if (exponent <= 0)
        {
            // A value below the smallest subnormal rounds to zero and keeps its sign.
            if (exponent < -10)
            {
                result = (ushort)sign;
            }
            else
            {
                // Restores the implicit leading 1 before shifting it into the subnormal range.
                // Example: 2^-20 has float exponent 107, so exponent is -5, the shift is 19, and
                // 0x800000 >> 19 gives 16, which becomes bits 0x0010.
                mantissa = (mantissa | 0x800000);
                int shift = 14 - exponent;
                // Adding half minus one plus the low result bit rounds to nearest, with ties going
                // to even.
                int roundingBias = (1 << (shift - 1)) - 1;
                int lowBit = (mantissa >> shift) & 1;

                mantissa = (mantissa + roundingBias + lowBit) >> shift;
                result = (ushort)(sign | mantissa);
            }
        }
        else if (exponent == 0x8F)
        {
            if (mantissa == 0)
            {
                result = (ushort)(sign | 0x7C00);
            }
            else
            {
                mantissa >>= 13;
                // The top 10 NaN payload bits are kept. The payload is forced non-zero so the
                // result stays NaN rather than becoming infinity.
                result = (ushort)(sign | 0x7C00 | mantissa | (mantissa == 0 ? 1 : 0));
            }
        }
        else
        {
            // Rounds the 23-bit mantissa to 10 bits, nearest with ties to even. Example: 1.0f is
            // 0x3F800000, which gives exponent 15 and mantissa 0, so the result is 0x3C00.
            mantissa = mantissa + 0xFFF + ((mantissa >> 13) & 1);
            // Rounding carried out of the mantissa, so the exponent goes up by one.
            if ((mantissa & 0x800000) != 0)
            {
                mantissa = 0;
                exponent++;
            }

            // Exponent 31 is reserved for infinity and NaN. Finite values above 65504 after
            // rounding therefore throw even without rangeCheck.
            if (exponent > 0x1E)
                throw new ArithmeticException(StringTable2.Lookup(-2076551302));
            result = (ushort)(sign | (exponent << 10) | (mantissa >> 13));
        }
        return result;
    }

    /// <summary>
    /// Converts a <see cref="HalfPrecision"/> value to a <see cref="float"/>
    /// </summary>
    /// <returns>The converted <see cref="float"/> value</returns>
    public unsafe float ToSingle()
    {
        int value = ToSingleBits(bits);
        return *(float*)&value;
    }

    /// <summary>
    /// Converts a <see cref="HalfPrecision">half precision number</see> to a <see cref="float"/>
    /// </summary>
    /// <param name="value"><see cref="HalfPrecision">half number</see> to convert</param>
    /// <returns>The converted float number</returns>
    private int ToSingleBits(ushort value)
    {
        int sign = (ushort)(value >> 15) & 0x0001;
        int exponent = ((value >> 10) & 0x1F);
        int mantissa = (value & 0x3FF);

        // Subnormal half values are renormalised by shifting left until the implicit bit at 0x400
        // appears. Example: 0x0001 takes 10 shifts, ending at float exponent 103, which is 2^-24.
        if (exponent == 0)
        {
            if (mantissa == 0)
            {
                return (sign << 31);
            }

            while ((mantissa & 0x400) == 0)
            {
                mantissa <<= 1;
                exponent--;
            }

            exponent++;
            mantissa &= ~0x400;
        }
        else if (exponent == 0x1F)
        {
            if (mantissa == 0)
            {
                return ((sign << 31) | 0x7F800000);
            }
            else
            {
                return ((sign << 31) | 0x7F800000) | (mantissa << 13);
            }
        }

        // Rebias from 15 to 127 and widen the mantissa from 10 to 23 bits.
        exponent = (exponent + 0x70);
        mantissa <<= 13;
        return ((sign << 31) | (exponent << 23) | (mantissa));
    }

    /// <summary>
    /// Creates a <see cref="HalfPrecision"/> instance from a <see cref="float"/>
    /// </summary>
    /// <param name="value">A <see cref="float"/> to convert</param>
    /// <returns>The converted half-precision float</returns>
    public static explicit operator HalfPrecision(float value)
    {
        return new HalfPrecision(value);
    }

    /// <summary>
    /// Creates a <see cref="HalfPrecision"/> instance from a <see cref="double"/>
    /// </summary>
    /// <param name="value">A <see cref="double"/> to convert</param>
    /// <returns>The converted half-precision float</returns>
    public static explicit operator HalfPrecision(double value)
    {
        return new HalfPrecision(value);
    }

    /// <summary>
    /// Converts the current <see cref="HalfPrecision"/> instance to a <see cref="float"/>.
    /// </summary>
    /// <param name="value">The current <see cref="HalfPrecision"/></param>
    /// <returns>A new <see cref="float"/></returns>
    public static implicit operator float(HalfPrecision value)
    {
        return value.ToSingle();
    }

    /// <summary>
    /// Converts the current <see cref="HalfPrecision"/> instance to a <see cref="double"/>.
    /// </summary>
    /// <param name="value">The current <see cref="HalfPrecision"/></param>
    /// <returns>A new <see cref="double"/></returns>
    public static implicit operator double(HalfPrecision value)
    {
        // The result goes through float, and every half value is exact in float.
        return value.ToSingle();
    }

    /// <summary>
    /// Implements <see cref="ISerializable.GetObjectData"/>
    /// </summary>
    /// <param name="info">Serialization Info</param>
    /// <param name="context">Serialization Context</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // The key must match the one read in the deserialization constructor.
        info.AddValue(StringTable2.Lookup(-2076551347), bits);
    }

    /// <summary>
    /// Reads this structure from a <see cref="BinaryReader"/>
    /// </summary>
    /// <param name="br">Reader</param>
    public void Read(BinaryReader br)
    {
        // BinaryReader and BinaryWriter are always little-endian.
        bits = br.ReadUInt16();
    }

    /// <summary>
    /// Writes this structure to a <see cref="BinaryWriter"/>
    /// </summary>
    /// <param name="bw">Writer</param>
    public void Write(BinaryWriter bw)
    {
        bw.Write(bits);
    }

    /// <summary>
    /// Checks if two half values are equal with a specific precision
    /// </summary>
    /// <param name="value">Value to compare</param>
    public bool Equals(HalfPrecision value)
    {
        // Two values count as equal when their bit patterns differ by at most one step, so 0x3C00
        // (1.0) equals 0x3C01.
        const int precision = 1;
        short otherBits = (short)value.bits;
        short thisBits = (short)bits;
        if (otherBits < 0)
        {
            // Maps negative patterns onto a scale where values around zero stay adjacent. 0x8000
            // (-0) maps to 0, so it equals +0.
            otherBits = (short)(0x8000 - otherBits);
        }

        if (thisBits < 0)
        {
            thisBits = (short)(0x8000 - thisBits);
        }

        int result = Math.Abs(otherBits - thisBits);
        return result <= precision;
    }

    /// <summary>
    /// Compares to another <see cref="HalfPrecision"/>
    /// </summary>
    /// <param name="value">Instance to compare</param>
    public int CompareTo(HalfPrecision value)
    {
        // Compares as floats, so NaN ordering follows float.CompareTo.
        return ToSingle().CompareTo(value.ToSingle());
    }

    /// <summary>
    /// Converts the current <see cref="HalfPrecision"/> to a <see cref="string"/>
    /// </summary>
    /// <returns>A <see cref="string"/> representing this <see cref="HalfPrecision"/></returns>
    public override string ToString()
    {
        return ToSingle().ToString();
    }

    /// <summary>
    /// Formats the current <see cref="HalfPrecision"/> to a <see cref="string"/>
    /// </summary>
    /// <param name="format">Format</param>
    /// <param name="provider">Format provider</param>
    /// <returns>A <see cref="string"/> representing this <see cref="HalfPrecision"/> formatted with the specified parameters.</returns>
    public string ToString(string format, IFormatProvider provider)
    {
        return ToSingle().ToString(format, provider);
    }

    /// <summary>
    /// Parses a stringified <see cref="HalfPrecision"/>
    /// </summary>
    /// <param name="s">The <see cref="string"/> to parse</param>
    /// <returns>A new <see cref="HalfPrecision"/></returns>
    public static HalfPrecision Parse(string s)
    {
        // Values beyond the half range can throw an ArithmeticException during conversion.
        return (HalfPrecision)float.Parse(s);
    }

    public static HalfPrecision Parse(string s, NumberStyles styles, IFormatProvider provider)
    {
        return (HalfPrecision)float.Parse(s, styles, provider);
    }

    /// <summary>
    /// Tries to parse a stringified <see cref="HalfPrecision"/>
    /// </summary>
    /// <param name="s">The <see cref="string"/> to parse</param>
    /// <param name="result"><see cref="HalfPrecision"/> to hold the operation result</param>
    /// <returns>True if the parsing was successful, false otherwise</returns>
    public static bool TryParse(string s, out HalfPrecision result)
    {
        float value;
        bool success = float.TryParse(s, out value);
        // On failure the float is 0, so the result is zero while false is returned. Out-of-range
        // input can still throw here.
        result = (HalfPrecision)value;
        return success;
    }

    public static bool TryParse(string s, NumberStyles styles, IFormatProvider provider, out HalfPrecision result)
    {
        float value;
        bool success = float.TryParse(s, styles, provider, out value);
        result = (HalfPrecision)value;
        return success;
    }

    /// <summary>
    /// Retrieves <see cref="HalfPrecision">half value</see> as a <see cref="byte">binary array</see>
    /// </summary>
    /// <param name="pr">Value to convert</param>
    /// <returns>The <see cref="HalfPrecision">half</see> value as an array of <see cref="byte">bytes</see></returns>
    public static byte[] GetBytes(HalfPrecision pr)
    {
        // Byte order follows the machine, unlike Write, which is always little-endian.
        return BitConverter.GetBytes(pr.bits);
    }

    /// <summary>
    /// Creates a new <see cref="HalfPrecision"/> from a <see cref="byte"/> array
    /// </summary>
    /// <param name="data">The data to convert</param>
    /// <param name="startIndex">The start index</param>
    /// <returns>The half value</returns>
    public static HalfPrecision FromBytes(byte[] data, int startIndex)
    {
        return new HalfPrecision
        {
            bits = BitConverter.ToUInt16(data, startIndex)
        };
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ushort bits;
}
