/// <summary>
/// Maps the twelve TypeCode values from Char to Decimal onto CLR types, classifies them, and
/// converts boxed values between them. ConvertValue returns the value unchanged when the two codes
/// match. Otherwise it goes through ConvertValueTo, which picks a ToX method by target code. Each
/// ToX unboxes by source code and applies a C# cast. Codes such as Boolean, String or DateTime
/// throw.
/// </summary>
internal sealed class TypeCodeConverter
{
    private TypeCodeConverter()
    {
    }

    internal static System.Type GetClrType(System.TypeCode typeCode)
    {
        switch (typeCode)
        {
            case System.TypeCode.Char: return typeof(char);
            case System.TypeCode.Byte: return typeof(byte);
            case System.TypeCode.Int16: return typeof(short);
            case System.TypeCode.Int32: return typeof(int);
            case System.TypeCode.Int64: return typeof(long);
            case System.TypeCode.Single: return typeof(float);
            case System.TypeCode.Double: return typeof(double);
            case System.TypeCode.SByte: return typeof(sbyte);
            case System.TypeCode.UInt16: return typeof(ushort);
            case System.TypeCode.UInt32: return typeof(uint);
            case System.TypeCode.UInt64: return typeof(ulong);
            case System.TypeCode.Decimal: return typeof(decimal);
            // Empty, Object, DBNull, Boolean, DateTime and String end up here; the message text
            // comes from StringTable2.
            default: throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076747368));
        }
    }

    /// <summary>
    /// Char counts as unsigned here, together with Byte, UInt16, UInt32 and UInt64; SByte does not.
    /// </summary>
    internal static bool IsUnsignedType(System.TypeCode typeCode)
    {
        switch (typeCode)
        {
            case System.TypeCode.Char:
            case System.TypeCode.Byte:
            case System.TypeCode.UInt16:
            case System.TypeCode.UInt32:
            case System.TypeCode.UInt64: return true;
            default: return false;
        }
    }

    internal static bool IsIntegralType(System.TypeCode typeCode)
    {
        // Relies on the TypeCode enum order Char (4), SByte, Byte, Int16, UInt16, Int32, UInt32,
        // Int64, UInt64 (12). So Char counts as integral and Boolean (3) does not.
        return typeCode >= System.TypeCode.Char && typeCode <= System.TypeCode.UInt64;
    }

    internal static bool IsFloatingType(System.TypeCode typeCode)
    {
        // Covers only Single (13) and Double (14); Decimal is left out.
        return typeCode >= System.TypeCode.Single && typeCode <= System.TypeCode.Double;
    }

    internal static bool IsNumericType(System.TypeCode typeCode)
    {
        // Single through Decimal (13 to 15) plus the integral range, so Char is numeric too.
        if (typeCode >= System.TypeCode.Single && typeCode <= System.TypeCode.Decimal)
        {
            return true;
        }
        return IsIntegralType(typeCode);
    }

    internal static object ConvertValue(object value, System.TypeCode sourceType, System.TypeCode targetType)
    {
        // Equal codes return the same object without unboxing, so a value boxed as some other type
        // passes through unchanged here.
        if (sourceType == targetType)
        {
            return value;
        }
        return ConvertValueTo(value, sourceType, targetType);
    }

    internal static object ConvertValueTo(object value, System.TypeCode sourceType, System.TypeCode targetType)
    {
        // Target codes outside the twelve supported ones throw InvalidOperationException; the
        // chosen ToX throws the same for an unsupported source.
        switch (targetType)
        {
            case System.TypeCode.Char: return ToChar(value, sourceType);
            case System.TypeCode.Byte: return ToByte(value, sourceType);
            case System.TypeCode.Int16: return ToInt16(value, sourceType);
            case System.TypeCode.Int32: return ToInt32(value, sourceType);
            case System.TypeCode.Int64: return ToInt64(value, sourceType);
            case System.TypeCode.Single: return ToSingle(value, sourceType);
            case System.TypeCode.Double: return ToDouble(value, sourceType);
            case System.TypeCode.SByte: return ToSByte(value, sourceType);
            case System.TypeCode.UInt16: return ToUInt16(value, sourceType);
            case System.TypeCode.UInt32: return ToUInt32(value, sourceType);
            case System.TypeCode.UInt64: return ToUInt64(value, sourceType);
            case System.TypeCode.Decimal: return ToDecimal(value, sourceType);
            default: throw new System.InvalidOperationException();
        }
    }

    /// <summary>
    /// Each ToX first unboxes value as the exact type named by sourceType, so a boxed int passed
    /// with TypeCode.Int64 throws InvalidCastException before any conversion.
    /// </summary>
    internal static char ToChar(object value, System.TypeCode sourceType)
    {
        switch (sourceType)
        {
            case System.TypeCode.Char: return (char)value;
            case System.TypeCode.Byte: return (char)(byte)value;
            case System.TypeCode.Int16: return (char)(short)value;
            case System.TypeCode.Int32: return (char)(int)value;
            case System.TypeCode.Int64: return (char)(long)value;
            // Floating values go through ushort first and truncate toward zero: 65.9 becomes 65,
            // which is 'A'.
            case System.TypeCode.Single: return (char)(ushort)(float)value;
            case System.TypeCode.Double: return (char)(ushort)(double)value;
            case System.TypeCode.SByte: return (char)(sbyte)value;
            case System.TypeCode.UInt16: return (char)(ushort)value;
            case System.TypeCode.UInt32: return (char)(uint)value;
            case System.TypeCode.UInt64: return (char)(ulong)value;
            // Casts from decimal throw OverflowException when the value is out of range, whatever
            // the checked context.
            case System.TypeCode.Decimal: return (char)(decimal)value;
            default: throw new System.InvalidOperationException();
        }
    }

    internal static byte ToByte(object value, System.TypeCode sourceType)
    {
        switch (sourceType)
        {
            case System.TypeCode.Char: return (byte)(char)value;
            case System.TypeCode.Byte: return (byte)value;
            case System.TypeCode.Int16: return (byte)(short)value;
            // In the default unchecked context, integer narrowing keeps the low bits: (byte)300 is
            // 44, and (byte)(sbyte)-1 is 255.
            case System.TypeCode.Int32: return (byte)(int)value;
            case System.TypeCode.Int64: return (byte)(long)value;
            case System.TypeCode.Single: return (byte)(float)value;
            case System.TypeCode.Double: return (byte)(double)value;
            case System.TypeCode.SByte: return (byte)(sbyte)value;
            case System.TypeCode.UInt16: return (byte)(ushort)value;
            case System.TypeCode.UInt32: return (byte)(uint)value;
            case System.TypeCode.UInt64: return (byte)(ulong)value;
            // Decimal values outside 0–255 throw OverflowException rather than wrapping.
            case System.TypeCode.Decimal: return (byte)(decimal)value;
            default: throw new System.InvalidOperationException();
        }
    }

    internal static short ToInt16(object value, System.TypeCode sourceType)
    {
        switch (sourceType)
        {
            case System.TypeCode.Char: return (short)(char)value;
            // Byte and SByte widen to short implicitly, so no value is lost.
            case System.TypeCode.Byte: return (byte)value;
            case System.TypeCode.Int16: return (short)value;
            case System.TypeCode.Int32: return (short)(int)value;
            case System.TypeCode.Int64: return (short)(long)value;
            case System.TypeCode.Single: return (short)(float)value;
            case System.TypeCode.Double: return (short)(double)value;
            case System.TypeCode.SByte: return (sbyte)value;
            // (short)(ushort)65535 is -1 when unchecked.
            case System.TypeCode.UInt16: return (short)(ushort)value;
            case System.TypeCode.UInt32: return (short)(uint)value;
            case System.TypeCode.UInt64: return (short)(ulong)value;
            case System.TypeCode.Decimal: return (short)(decimal)value;
            default: throw new System.InvalidOperationException();
        }
    }

    internal static int ToInt32(object value, System.TypeCode sourceType)
    {
        switch (sourceType)
        {
            // Char, Byte, Int16, SByte and UInt16 all widen to int without loss.
            case System.TypeCode.Char: return (char)value;
            case System.TypeCode.Byte: return (byte)value;
            case System.TypeCode.Int16: return (short)value;
            case System.TypeCode.Int32: return (int)value;
            case System.TypeCode.Int64: return (int)(long)value;
            // Floating values truncate toward zero: -2.7 becomes -2.
            case System.TypeCode.Single: return (int)(float)value;
            case System.TypeCode.Double: return (int)(double)value;
            case System.TypeCode.SByte: return (sbyte)value;
            case System.TypeCode.UInt16: return (ushort)value;
            // (int)(uint)4294967295 reinterprets the same bits as -1 when unchecked.
            case System.TypeCode.UInt32: return (int)(uint)value;
            case System.TypeCode.UInt64: return (int)(ulong)value;
            case System.TypeCode.Decimal: return (int)(decimal)value;
            default: throw new System.InvalidOperationException();
        }
    }

    internal static long ToInt64(object value, System.TypeCode sourceType)
    {
        switch (sourceType)
        {
            // Every source of 32 bits or fewer, UInt32 included, widens to long without loss.
            case System.TypeCode.Char: return (char)value;
            case System.TypeCode.Byte: return (byte)value;
            case System.TypeCode.Int16: return (short)value;
            case System.TypeCode.Int32: return (int)value;
            case System.TypeCode.Int64: return (long)value;
            case System.TypeCode.Single: return (long)(float)value;
            case System.TypeCode.Double: return (long)(double)value;
            case System.TypeCode.SByte: return (sbyte)value;
            case System.TypeCode.UInt16: return (ushort)value;
            case System.TypeCode.UInt32: return (uint)value;
            // UInt64 values above long.MaxValue wrap to negative numbers when unchecked.
            case System.TypeCode.UInt64: return (long)(ulong)value;
            case System.TypeCode.Decimal: return (long)(decimal)value;
            default: throw new System.InvalidOperationException();
        }
    }

    internal static float ToSingle(object value, System.TypeCode sourceType)
    {
        switch (sourceType)
        {
            // Integer sources convert implicitly but can lose precision: int 16777217 becomes
            // 16777216f.
            case System.TypeCode.Char: return (char)value;
            case System.TypeCode.Byte: return (byte)value;
            case System.TypeCode.Int16: return (short)value;
            case System.TypeCode.Int32: return (int)value;
            case System.TypeCode.Int64: return (long)value;
            case System.TypeCode.Single: return (float)value;
            // Rounds to the nearest float; doubles too large for float become infinity.
            case System.TypeCode.Double: return (float)(double)value;
            case System.TypeCode.SByte: return (sbyte)value;
            case System.TypeCode.UInt16: return (ushort)value;
            case System.TypeCode.UInt32: return (uint)value;
            case System.TypeCode.UInt64: return (ulong)value;
            case System.TypeCode.Decimal: return (float)(decimal)value;
            default: throw new System.InvalidOperationException();
        }
    }

    internal static double ToDouble(object value, System.TypeCode sourceType)
    {
        switch (sourceType)
        {
            // Large longs can round: 9007199254740993 becomes 9007199254740992, since a double has
            // a 53-bit significand.
            case System.TypeCode.Char: return (char)value;
            case System.TypeCode.Byte: return (byte)value;
            case System.TypeCode.Int16: return (short)value;
            case System.TypeCode.Int32: return (int)value;
            case System.TypeCode.Int64: return (long)value;
            case System.TypeCode.Single: return (float)value;
            case System.TypeCode.Double: return (double)value;
            case System.TypeCode.SByte: return (sbyte)value;
            case System.TypeCode.UInt16: return (ushort)value;
            case System.TypeCode.UInt32: return (uint)value;
            case System.TypeCode.UInt64: return (ulong)value;
            case System.TypeCode.Decimal: return (double)(decimal)value;
            default: throw new System.InvalidOperationException();
        }
    }

    internal static sbyte ToSByte(object value, System.TypeCode sourceType)
    {
        switch (sourceType)
        {
            // (sbyte)(byte)200 is -56 when unchecked.
            case System.TypeCode.Char: return (sbyte)(char)value;
            case System.TypeCode.Byte: return (sbyte)(byte)value;
            case System.TypeCode.Int16: return (sbyte)(short)value;
            case System.TypeCode.Int32: return (sbyte)(int)value;
            case System.TypeCode.Int64: return (sbyte)(long)value;
            case System.TypeCode.Single: return (sbyte)(float)value;
            case System.TypeCode.Double: return (sbyte)(double)value;
            case System.TypeCode.SByte: return (sbyte)value;
            case System.TypeCode.UInt16: return (sbyte)(ushort)value;
            case System.TypeCode.UInt32: return (sbyte)(uint)value;
            case System.TypeCode.UInt64: return (sbyte)(ulong)value;
            case System.TypeCode.Decimal: return (sbyte)(decimal)value;
            default: throw new System.InvalidOperationException();
        }
    }

    internal static ushort ToUInt16(object value, System.TypeCode sourceType)
    {
        switch (sourceType)
        {
            case System.TypeCode.Char: return (char)value;
            case System.TypeCode.Byte: return (byte)value;
            // (ushort)(short)-1 is 65535 when unchecked.
            case System.TypeCode.Int16: return (ushort)(short)value;
            case System.TypeCode.Int32: return (ushort)(int)value;
            case System.TypeCode.Int64: return (ushort)(long)value;
            case System.TypeCode.Single: return (ushort)(float)value;
            case System.TypeCode.Double: return (ushort)(double)value;
            case System.TypeCode.SByte: return (ushort)(sbyte)value;
            case System.TypeCode.UInt16: return (ushort)value;
            case System.TypeCode.UInt32: return (ushort)(uint)value;
            case System.TypeCode.UInt64: return (ushort)(ulong)value;
            case System.TypeCode.Decimal: return (ushort)(decimal)value;
            default: throw new System.InvalidOperationException();
        }
    }

    internal static uint ToUInt32(object value, System.TypeCode sourceType)
    {
        switch (sourceType)
        {
            case System.TypeCode.Char: return (char)value;
            case System.TypeCode.Byte: return (byte)value;
            case System.TypeCode.Int16: return (uint)(short)value;
            case System.TypeCode.Int32: return (uint)(int)value;
            case System.TypeCode.Int64: return (uint)(long)value;
            case System.TypeCode.Single: return (uint)(float)value;
            case System.TypeCode.Double: return (uint)(double)value;
            // SByte and Int16 sign-extend before the cast, so (uint)(sbyte)-1 is 4294967295, not
            // 255.
            case System.TypeCode.SByte: return (uint)(sbyte)value;
            case System.TypeCode.UInt16: return (ushort)value;
            case System.TypeCode.UInt32: return (uint)value;
            case System.TypeCode.UInt64: return (uint)(ulong)value;
            case System.TypeCode.Decimal: return (uint)(decimal)value;
            default: throw new System.InvalidOperationException();
        }
    }

    internal static ulong ToUInt64(object value, System.TypeCode sourceType)
    {
        switch (sourceType)
        {
            case System.TypeCode.Char: return (char)value;
            case System.TypeCode.Byte: return (byte)value;
            case System.TypeCode.Int16: return (ulong)(short)value;
            // (ulong)(int)-1 is 18446744073709551615 when unchecked.
            case System.TypeCode.Int32: return (ulong)(int)value;
            case System.TypeCode.Int64: return (ulong)(long)value;
            case System.TypeCode.Single: return (ulong)(float)value;
            case System.TypeCode.Double: return (ulong)(double)value;
            case System.TypeCode.SByte: return (ulong)(sbyte)value;
            case System.TypeCode.UInt16: return (ushort)value;
            case System.TypeCode.UInt32: return (uint)value;
            case System.TypeCode.UInt64: return (ulong)value;
            case System.TypeCode.Decimal: return (ulong)(decimal)value;
            default: throw new System.InvalidOperationException();
        }
    }

    /// <summary>
    /// Every integer source widens to decimal exactly. Single and Double throw OverflowException
    /// for NaN, infinity or magnitudes beyond decimal's range.
    /// </summary>
    internal static decimal ToDecimal(object value, System.TypeCode sourceType)
    {
        switch (sourceType)
        {
            case System.TypeCode.Char: return (decimal)(char)value;
            case System.TypeCode.Byte: return (decimal)(byte)value;
            case System.TypeCode.Int16: return (decimal)(short)value;
            case System.TypeCode.Int32: return (decimal)(int)value;
            case System.TypeCode.Int64: return (decimal)(long)value;
            case System.TypeCode.Single: return (decimal)(float)value;
            case System.TypeCode.Double: return (decimal)(double)value;
            case System.TypeCode.SByte: return (decimal)(sbyte)value;
            case System.TypeCode.UInt16: return (decimal)(ushort)value;
            case System.TypeCode.UInt32: return (decimal)(uint)value;
            case System.TypeCode.UInt64: return (decimal)(ulong)value;
            case System.TypeCode.Decimal: return (decimal)value;
            default: throw new System.InvalidOperationException();
        }
    }
}
