/*
 * Maps TypeCode values to CLR types, classifies them as unsigned, integral, floating-point or
 * numeric, and converts a boxed constant from one code to another. ConvertValue returns early when
 * the two codes match and otherwise calls ConvertTo, which picks a To* method by target code; each
 * To* method then picks a cast by source code. Every conversion first unboxes the value as the
 * exact type named by the source code, so that code must match the boxed runtime type or the
 * unboxing throws InvalidCastException. GetClrType, ConvertTo and the To* methods reject codes
 * outside the twelve numeric ones with exceptions, while the Is* tests answer false for them.
 */
using System;

/// <summary>
/// Converts constant values between numeric type codes.
/// </summary>
internal sealed class TypeCodeConverter
{
    /// <summary>
    /// Cannot be instantiated - static methods only.
    /// </summary>
    private TypeCodeConverter() { }

    /// <summary>
    /// Throws for Boolean, String, DateTime, Object, DBNull and Empty, with a message taken from
    /// StringTable.
    /// </summary>
    internal static Type GetClrType(TypeCode typeCode)
    {
        switch (typeCode)
        {
            case TypeCode.Char:
                return typeof(char);

            case TypeCode.Byte:
                return typeof(byte);

            case TypeCode.Int16:
                return typeof(short);

            case TypeCode.Int32:
                return typeof(int);

            case TypeCode.Int64:
                return typeof(long);

            case TypeCode.Single:
                return typeof(float);

            case TypeCode.Double:
                return typeof(double);

            case TypeCode.SByte:
                return typeof(sbyte);

            case TypeCode.UInt16:
                return typeof(ushort);

            case TypeCode.UInt32:
                return typeof(uint);

            case TypeCode.UInt64:
                return typeof(ulong);

            case TypeCode.Decimal:
                return typeof(decimal);

            default:
                throw new ArgumentOutOfRangeException(StringTable.Get(1247180981));
        }
    }

    internal static bool IsUnsigned(TypeCode typeCode)
    {
        // Char counts as unsigned alongside the four unsigned integer codes; Single, Double and
        // Decimal, being signed, return false.
        switch (typeCode)
        {
            case TypeCode.Char:
            case TypeCode.Byte:
            case TypeCode.UInt16:
            case TypeCode.UInt32:
            case TypeCode.UInt64:
                return true;

            default:
                return false;
        }
    }

    internal static bool IsIntegral(TypeCode typeCode)
    {
        // Nine codes qualify: Char and the eight integer codes. Boolean does not, and neither do
        // the floating or decimal codes.
        switch (typeCode)
        {
            case TypeCode.Char:
            case TypeCode.SByte:
            case TypeCode.Byte:
            case TypeCode.Int16:
            case TypeCode.UInt16:
            case TypeCode.Int32:
            case TypeCode.UInt32:
            case TypeCode.Int64:
            case TypeCode.UInt64:
                return true;
            default:
                return false;
        }
    }

    internal static bool IsFloatingPoint(TypeCode typeCode)
    {
        // Decimal is excluded here, so a caller that wants every non-integral numeric code must
        // also test Decimal.
        switch (typeCode)
        {
            case TypeCode.Single:
            case TypeCode.Double:
                return true;

            default:
                return false;
        }
    }

    internal static bool IsNumeric(TypeCode typeCode)
    {
        // The three non-integral codes answer directly and every other code falls to IsIntegral,
        // so all twelve codes that GetClrType accepts return true.
        switch (typeCode)
        {
            case TypeCode.Single:
            case TypeCode.Double:
            case TypeCode.Decimal:
                return true;

            default:
                return IsIntegral(typeCode);
        }
    }

    internal static object ConvertValue(object value, TypeCode sourceType, TypeCode targetType)
    {
        // Equal codes return the same object untouched, skipping the unboxing that would otherwise
        // check the value's type, so even a code outside the numeric set passes here.
        if (sourceType == targetType)
            return value;

        return ConvertTo(value, sourceType, targetType);
    }

    /// <summary>
    /// Called directly with equal codes, this still unboxes and casts, so ConvertTo(5, Int32,
    /// Int32) checks the type and returns a newly boxed 5.
    /// </summary>
    internal static object ConvertTo(object value, TypeCode sourceType, TypeCode targetType)
    {
        // Selects the converter by target code. Each converter returns a value type that is boxed
        // into the returned object, and a non-numeric target throws InvalidOperationException.
        switch (targetType)
        {
            case TypeCode.Char:
                return ToChar(value, sourceType);

            case TypeCode.Byte:
                return ToByte(value, sourceType);

            case TypeCode.Int16:
                return ToInt16(value, sourceType);

            case TypeCode.Int32:
                return ToInt32(value, sourceType);

            case TypeCode.Int64:
                return ToInt64(value, sourceType);

            case TypeCode.Single:
                return ToSingle(value, sourceType);

            case TypeCode.Double:
                return ToDouble(value, sourceType);

            case TypeCode.SByte:
                return ToSByte(value, sourceType);

            case TypeCode.UInt16:
                return ToUInt16(value, sourceType);

            case TypeCode.UInt32:
                return ToUInt32(value, sourceType);

            case TypeCode.UInt64:
                return ToUInt64(value, sourceType);

            case TypeCode.Decimal:
                return ToDecimal(value, sourceType);

            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Converts a constant value of specified <paramref name="sourceType"/> into <see cref="System.Char"/>.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <param name="sourceType">Type of the constant.</param>
    /// <returns>The converted value.</returns>
    internal static char ToChar(object value, TypeCode sourceType)
    {
        // Each case unboxes as the source code's type, then casts. In an unchecked context only
        // the low 16 bits survive, so Int32 65601 gives char 65 ('A') and Int32 -1 gives char
        // 0xFFFF.
        switch (sourceType)
        {
            case TypeCode.Char:
                // This same-type case is unboxing alone, which still throws InvalidCastException
                // if the boxed value is, for example, an int.
                return (char)value;

            case TypeCode.Byte:
                return (char)(byte)value;

            case TypeCode.Int16:
                return (char)(short)value;

            case TypeCode.Int32:
                return (char)(int)value;

            case TypeCode.Int64:
                return (char)(long)value;

            case TypeCode.Single:
                // Floating sources truncate toward zero, so 65.9 becomes 'A'; NaN or values
                // outside the char range give an unspecified result when unchecked.
                return (char)(float)value;

            case TypeCode.Double:
                return (char)(double)value;

            case TypeCode.SByte:
                // SByte -1 becomes char 0xFFFF through sign extension to 16 bits.
                return (char)(sbyte)value;

            case TypeCode.UInt16:
                return (char)(ushort)value;

            case TypeCode.UInt32:
                return (char)(uint)value;

            case TypeCode.UInt64:
                return (char)(ulong)value;

            case TypeCode.Decimal:
                // Unlike the other casts, the decimal cast throws OverflowException for values
                // outside the target range regardless of checked context, and the same holds in
                // every To* method with an integral target.
                return (char)(decimal)value;

            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Converts a constant value of specified <paramref name="sourceType"/> into <see cref="System.Byte"/>.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <param name="sourceType">Type of the constant.</param>
    /// <returns>The converted value.</returns>
    internal static byte ToByte(object value, TypeCode sourceType)
    {
        // Narrowing integral sources keep the low 8 bits, so Int32 300 gives 44 and SByte -1 gives
        // 255.
        switch (sourceType)
        {
            case TypeCode.Char:
                return (byte)(char)value;

            case TypeCode.Byte:
                return (byte)value;

            case TypeCode.Int16:
                return (byte)(short)value;

            case TypeCode.Int32:
                return (byte)(int)value;

            case TypeCode.Int64:
                // Int64 4294967297 is 0x100000001, so its low byte gives 1.
                return (byte)(long)value;

            case TypeCode.Single:
                return (byte)(float)value;

            case TypeCode.Double:
                // 255.9 truncates to 255, and -0.5 truncates to 0.
                return (byte)(double)value;

            case TypeCode.SByte:
                // SByte -128 gives 128, the same bit pattern read as unsigned.
                return (byte)(sbyte)value;

            case TypeCode.UInt16:
                return (byte)(ushort)value;

            case TypeCode.UInt32:
                return (byte)(uint)value;

            case TypeCode.UInt64:
                return (byte)(ulong)value;

            case TypeCode.Decimal:
                return (byte)(decimal)value;

            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Converts a constant value of specified <paramref name="sourceType"/> into <see cref="System.Int16"/>.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <param name="sourceType">Type of the constant.</param>
    /// <returns>The converted value.</returns>
    internal static short ToInt16(object value, TypeCode sourceType)
    {
        switch (sourceType)
        {
            case TypeCode.Char:
                return (short)(char)value;

            case TypeCode.Byte:
                // Byte and SByte fit in short, so these cases return the unboxed value and widen
                // it implicitly without change.
                return (byte)value;

            case TypeCode.Int16:
                return (short)value;

            case TypeCode.Int32:
                // Int32 70000 keeps its low 16 bits: 70000 - 65536 = 4464.
                return (short)(int)value;

            case TypeCode.Int64:
                return (short)(long)value;

            case TypeCode.Single:
                // Single and Double truncate toward zero, so -3.7 becomes -3; out-of-range results
                // are unspecified when unchecked.
                return (short)(float)value;

            case TypeCode.Double:
                return (short)(double)value;

            case TypeCode.SByte:
                return (sbyte)value;

            case TypeCode.UInt16:
                // Values above 32767 wrap: UInt16 40000 gives 40000 - 65536 = -25536, and Char
                // 0xFFFF gives -1.
                return (short)(ushort)value;

            case TypeCode.UInt32:
                return (short)(uint)value;

            case TypeCode.UInt64:
                return (short)(ulong)value;

            case TypeCode.Decimal:
                return (short)(decimal)value;

            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Converts a constant value of specified <paramref name="sourceType"/> into <see cref="System.Int32"/>.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <param name="sourceType">Type of the constant.</param>
    /// <returns>The converted value.</returns>
    internal static int ToInt32(object value, TypeCode sourceType)
    {
        // Char, Byte, Int16, SByte and UInt16 widen implicitly and keep their value; the remaining
        // cases can narrow or wrap.
        switch (sourceType)
        {
            case TypeCode.Char:
                return (char)value;

            case TypeCode.Byte:
                return (byte)value;

            case TypeCode.Int16:
                return (short)value;

            case TypeCode.Int32:
                return (int)value;

            case TypeCode.Int64:
                // Int64 keeps its low 32 bits, so 4294967297 gives 1.
                return (int)(long)value;

            case TypeCode.Single:
                // Floats truncate toward zero: 2.9 gives 2 and -2.9 gives -2.
                return (int)(float)value;

            case TypeCode.Double:
                return (int)(double)value;

            case TypeCode.SByte:
                return (sbyte)value;

            case TypeCode.UInt16:
                return (ushort)value;

            case TypeCode.UInt32:
                // UInt32 3000000000 wraps to 3000000000 - 4294967296 = -1294967296.
                return (int)(uint)value;

            case TypeCode.UInt64:
                return (int)(ulong)value;

            case TypeCode.Decimal:
                return (int)(decimal)value;

            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Converts a constant value of specified <paramref name="sourceType"/> into <see cref="System.Int64"/>.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <param name="sourceType">Type of the constant.</param>
    /// <returns>The converted value.</returns>
    internal static long ToInt64(object value, TypeCode sourceType)
    {
        // Every source except UInt64, Single, Double and Decimal converts implicitly and keeps its
        // value.
        switch (sourceType)
        {
            case TypeCode.Char:
                return (char)value;

            case TypeCode.Byte:
                return (byte)value;

            case TypeCode.Int16:
                return (short)value;

            case TypeCode.Int32:
                return (int)value;

            case TypeCode.Int64:
                return (long)value;

            case TypeCode.Single:
                return (long)(float)value;

            case TypeCode.Double:
                return (long)(double)value;

            case TypeCode.SByte:
                return (sbyte)value;

            case TypeCode.UInt16:
                return (ushort)value;

            case TypeCode.UInt32:
                return (uint)value;

            case TypeCode.UInt64:
                // UInt64 values from 2^63 upward wrap negative: 2^63 gives long.MinValue and
                // ulong.MaxValue gives -1.
                return (long)(ulong)value;

            case TypeCode.Decimal:
                return (long)(decimal)value;

            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Converts a constant value of specified <paramref name="sourceType"/> into <see cref="System.Single"/>.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <param name="sourceType">Type of the constant.</param>
    /// <returns>The converted value.</returns>
    internal static float ToSingle(object value, TypeCode sourceType)
    {
        // Integral sources all convert implicitly, but float carries 24 bits of precision, so
        // large values round: Int32 16777217 gives 16777216.
        switch (sourceType)
        {
            case TypeCode.Char:
                return (char)value;

            case TypeCode.Byte:
                return (byte)value;

            case TypeCode.Int16:
                return (short)value;

            case TypeCode.Int32:
                return (int)value;

            case TypeCode.Int64:
                return (long)value;

            case TypeCode.Single:
                return (float)value;

            case TypeCode.Double:
                // Double narrows to the nearest float, and magnitudes beyond float's range become
                // infinity.
                return (float)(double)value;

            case TypeCode.SByte:
                return (sbyte)value;

            case TypeCode.UInt16:
                return (ushort)value;

            case TypeCode.UInt32:
                // UInt32 and UInt64 use the unsigned conversion, so 4294967295 stays positive and
                // rounds to 4294967296f.
                return (float)(uint)value;

            case TypeCode.UInt64:
                return (float)(ulong)value;

            case TypeCode.Decimal:
                // Decimal rounds to the nearest float and never overflows, since its range is
                // smaller than float's.
                return (float)(decimal)value;

            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Converts a constant value of specified <paramref name="sourceType"/> into <see cref="System.Double"/>.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <param name="sourceType">Type of the constant.</param>
    /// <returns>The converted value.</returns>
    internal static double ToDouble(object value, TypeCode sourceType)
    {
        // Only Decimal needs an explicit cast. Int64 and UInt64 values above 2^53 can round, so
        // 9007199254740993 gives 9007199254740992.
        switch (sourceType)
        {
            case TypeCode.Char:
                return (char)value;

            case TypeCode.Byte:
                return (byte)value;

            case TypeCode.Int16:
                return (short)value;

            case TypeCode.Int32:
                return (int)value;

            case TypeCode.Int64:
                return (long)value;

            case TypeCode.Single:
                // Single widens exactly, so 0.1f gives 0.100000001490116..., not 0.1.
                return (float)value;

            case TypeCode.Double:
                return (double)value;

            case TypeCode.SByte:
                return (sbyte)value;

            case TypeCode.UInt16:
                return (ushort)value;

            case TypeCode.UInt32:
                return (uint)value;

            case TypeCode.UInt64:
                return (ulong)value;

            case TypeCode.Decimal:
                // Decimal's range fits in double, so this never overflows but can lose digits
                // beyond double's precision.
                return (double)(decimal)value;

            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Converts a constant value of specified <paramref name="sourceType"/> into <see cref="System.SByte"/>.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <param name="sourceType">Type of the constant.</param>
    /// <returns>The converted value.</returns>
    internal static sbyte ToSByte(object value, TypeCode sourceType)
    {
        // Values above 127 wrap: Byte 200 gives 200 - 256 = -56, and Int32 128 gives -128.
        switch (sourceType)
        {
            case TypeCode.Char:
                return (sbyte)(char)value;

            case TypeCode.Byte:
                return (sbyte)(byte)value;

            case TypeCode.Int16:
                return (sbyte)(short)value;

            case TypeCode.Int32:
                return (sbyte)(int)value;

            case TypeCode.Int64:
                return (sbyte)(long)value;

            case TypeCode.Single:
                // Floating values truncate toward zero first, so -1.5 gives -1.
                return (sbyte)(float)value;

            case TypeCode.Double:
                return (sbyte)(double)value;

            case TypeCode.SByte:
                return (sbyte)value;

            case TypeCode.UInt16:
                return (sbyte)(ushort)value;

            case TypeCode.UInt32:
                return (sbyte)(uint)value;

            case TypeCode.UInt64:
                return (sbyte)(ulong)value;

            case TypeCode.Decimal:
                return (sbyte)(decimal)value;

            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Converts a constant value of specified <paramref name="sourceType"/> into <see cref="System.UInt16"/>.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <param name="sourceType">Type of the constant.</param>
    /// <returns>The converted value.</returns>
    internal static ushort ToUInt16(object value, TypeCode sourceType)
    {
        // Char and Byte widen implicitly. Negative signed sources wrap, so Int16 -1 and SByte -1
        // both give 65535.
        switch (sourceType)
        {
            case TypeCode.Char:
                return (char)value;

            case TypeCode.Byte:
                return (byte)value;

            case TypeCode.Int16:
                return (ushort)(short)value;

            case TypeCode.Int32:
                return (ushort)(int)value;

            case TypeCode.Int64:
                return (ushort)(long)value;

            case TypeCode.Single:
                return (ushort)(float)value;

            case TypeCode.Double:
                return (ushort)(double)value;

            case TypeCode.SByte:
                return (ushort)(sbyte)value;

            case TypeCode.UInt16:
                return (ushort)value;

            case TypeCode.UInt32:
                // UInt32 70000 keeps its low 16 bits and gives 4464.
                return (ushort)(uint)value;

            case TypeCode.UInt64:
                return (ushort)(ulong)value;

            case TypeCode.Decimal:
                return (ushort)(decimal)value;

            default:
                throw new InvalidOperationException();
        }
    }
    /// <summary>
    /// Converts a constant value of specified <paramref name="sourceType"/> into <see cref="System.UInt32"/>.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <param name="sourceType">Type of the constant.</param>
    /// <returns>The converted value.</returns>
    internal static uint ToUInt32(object value, TypeCode sourceType)
    {
        // Char, Byte and UInt16 widen implicitly. Negative signed sources sign-extend, so Int32 -1
        // gives 4294967295 and Int16 -2 gives 4294967294.
        switch (sourceType)
        {
            case TypeCode.Char:
                return (char)value;

            case TypeCode.Byte:
                return (byte)value;

            case TypeCode.Int16:
                return (uint)(short)value;

            case TypeCode.Int32:
                return (uint)(int)value;

            case TypeCode.Int64:
                // Int64 -1 keeps its low 32 bits, giving 4294967295.
                return (uint)(long)value;

            case TypeCode.Single:
                return (uint)(float)value;

            case TypeCode.Double:
                return (uint)(double)value;

            case TypeCode.SByte:
                return (uint)(sbyte)value;

            case TypeCode.UInt16:
                return (ushort)value;

            case TypeCode.UInt32:
                return (uint)value;

            case TypeCode.UInt64:
                // UInt64 4294967296 (2^32) gives 0.
                return (uint)(ulong)value;

            case TypeCode.Decimal:
                return (uint)(decimal)value;

            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Converts a constant value of specified <paramref name="sourceType"/> into <see cref="System.UInt64"/>.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <param name="sourceType">Type of the constant.</param>
    /// <returns>The converted value.</returns>
    internal static ulong ToUInt64(object value, TypeCode sourceType)
    {
        // Char, Byte, UInt16 and UInt32 widen implicitly. Signed negatives sign-extend, so Int64
        // -1 and SByte -1 each give 18446744073709551615.
        switch (sourceType)
        {
            case TypeCode.Char:
                return (char)value;

            case TypeCode.Byte:
                return (byte)value;

            case TypeCode.Int16:
                return (ulong)(short)value;

            case TypeCode.Int32:
                return (ulong)(int)value;

            case TypeCode.Int64:
                return (ulong)(long)value;

            case TypeCode.Single:
                // Single and Double truncate toward zero; negative or too-large values give an
                // unspecified result when unchecked.
                return (ulong)(float)value;

            case TypeCode.Double:
                return (ulong)(double)value;

            case TypeCode.SByte:
                return (ulong)(sbyte)value;

            case TypeCode.UInt16:
                return (ushort)value;

            case TypeCode.UInt32:
                return (uint)value;

            case TypeCode.UInt64:
                return (ulong)value;

            case TypeCode.Decimal:
                return (ulong)(decimal)value;

            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Converts a constant value of specified <paramref name="sourceType"/> into <see cref="System.Decimal"/>.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <param name="sourceType">Type of the constant.</param>
    /// <returns>The converted value.</returns>
    internal static decimal ToDecimal(object value, TypeCode sourceType)
    {
        // Every integral source converts implicitly and exactly, since decimal can hold any 64-bit
        // integer.
        switch (sourceType)
        {
            case TypeCode.Char:
                return (char)value;

            case TypeCode.Byte:
                return (byte)value;

            case TypeCode.Int16:
                return (short)value;

            case TypeCode.Int32:
                return (int)value;

            case TypeCode.Int64:
                return (long)value;

            case TypeCode.Single:
                // The float and double casts throw OverflowException for NaN, infinities and
                // magnitudes beyond decimal's range, and otherwise may round to decimal precision.
                return (decimal)(float)value;

            case TypeCode.Double:
                return (decimal)(double)value;

            case TypeCode.SByte:
                return (sbyte)value;

            case TypeCode.UInt16:
                return (ushort)value;

            case TypeCode.UInt32:
                return (uint)value;

            case TypeCode.UInt64:
                return (ulong)value;

            case TypeCode.Decimal:
                return (decimal)value;

            default:
                throw new InvalidOperationException();
        }
    }
}
