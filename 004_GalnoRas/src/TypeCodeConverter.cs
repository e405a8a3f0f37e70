/*
 * Maps TypeCode values for char and the numeric primitives to CLR types, classifies them, and
 * converts a boxed value between any two of them. ConvertValue returns the input untouched when
 * the codes match and otherwise calls ConvertToType, which picks a To* method by the target code;
 * each To* method then unboxes by the source code and casts. The boxed value must be exactly the
 * type its source code names, since unboxing to any other type throws InvalidCastException. Codes
 * outside the twelve handled ones, such as Boolean or String, throw.
 */
using System;

[MetadataAttribute("Non-portable casting chains.")]
internal sealed class TypeCodeConverter
{
	/// <summary>
	/// Returns the CLR type for each of the twelve supported codes; any other code, including
	/// Object, Boolean, DateTime and String, throws ArgumentOutOfRangeException.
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
			throw new ArgumentOutOfRangeException("typeCode");
		}
	}

	/// <summary>
	/// Char counts as unsigned here, alongside Byte and the three UInt codes; every other code
	/// returns false.
	/// </summary>
	internal static bool IsUnsigned(TypeCode typeCode)
	{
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

	/// <summary>
	/// Relies on the enum order Char, SByte, Byte, Int16, UInt16, Int32, UInt32, Int64, UInt64, so
	/// the range holds exactly these nine codes, Char included.
	/// </summary>
	internal static bool IsIntegral(TypeCode typeCode)
	{
		if (typeCode >= TypeCode.Char && typeCode <= TypeCode.UInt64)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Single and Double are adjacent in the enum, so only those two pass; Decimal is not treated
	/// as floating point.
	/// </summary>
	internal static bool IsFloatingPoint(TypeCode typeCode)
	{
		if (typeCode >= TypeCode.Single && typeCode <= TypeCode.Double)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Single through Decimal covers the three non-integral numeric codes, and the fallback adds
	/// the nine integral ones, so Char is numeric too.
	/// </summary>
	internal static bool IsNumeric(TypeCode typeCode)
	{
		if (typeCode >= TypeCode.Single && typeCode <= TypeCode.Decimal)
		{
			return true;
		}
		return IsIntegral(typeCode);
	}

	internal static object ConvertValue(object value, TypeCode fromType, TypeCode toType)
	{
		// Equal codes skip conversion entirely, so the same boxed object is returned without being
		// unboxed or checked against fromType.
		if (fromType == toType)
		{
			return value;
		}
		return ConvertToType(value, fromType, toType);
	}

	internal static object ConvertToType(object value, TypeCode fromType, TypeCode toType)
	{
		// Dispatches on the target code; an unsupported target throws InvalidOperationException
		// rather than the ArgumentOutOfRangeException that GetClrType uses.
		switch (toType)
		{
		case TypeCode.Char:
			object obj = value;
			TypeCode typeCode = fromType;
			return ToChar(obj, typeCode);
		case TypeCode.Byte:
			return ToByte(value, fromType);
		case TypeCode.Int16:
			return ToInt16(value, fromType);
		case TypeCode.Int32:
			return ToInt32(value, fromType);
		case TypeCode.Int64:
			return ToInt64(value, fromType);
		case TypeCode.Single:
			return ToSingle(value, fromType);
		case TypeCode.Double:
			return ToDouble(value, fromType);
		case TypeCode.SByte:
			return ToSByte(value, fromType);
		case TypeCode.UInt16:
			return ToUInt16(value, fromType);
		case TypeCode.UInt32:
			return ToUInt32(value, fromType);
		case TypeCode.UInt64:
			return ToUInt64(value, fromType);
		case TypeCode.Decimal:
			return ToDecimal(value, fromType);
		default:
			throw new InvalidOperationException();
		}
	}

	internal static char ToChar(object value, TypeCode fromType)
	{
		switch (fromType)
		{
		case TypeCode.Char:
			return (char)value;
		case TypeCode.Byte:
		{
			byte byteValue = (byte)value;
			return (char)byteValue;
		}
		case TypeCode.Int16:
			return (char)(short)value;
		case TypeCode.Int32:
			// Integer sources keep their low 16 bits in an unchecked context, so 70000 gives char
			// 4464.
			return (char)(int)value;
		case TypeCode.Int64:
			return (char)(long)value;
		case TypeCode.Single:
			// Floating values are truncated toward zero into ushort first, so 65.7f becomes 65 and
			// then 'A'.
			return (char)(ushort)(float)value;
		case TypeCode.Double:
			return (char)(ushort)(double)value;
		case TypeCode.SByte:
			return (char)(sbyte)value;
		case TypeCode.UInt16:
			return (char)(ushort)value;
		case TypeCode.UInt32:
			return (char)(uint)value;
		case TypeCode.UInt64:
			return (char)(ulong)value;
		case TypeCode.Decimal:
			// A decimal outside 0 to 65535 throws OverflowException instead of wrapping, because
			// decimal-to-integral conversions are always range-checked.
			return (char)(decimal)value;
		default:
			throw new InvalidOperationException();
		}
	}

	internal static byte ToByte(object value, TypeCode fromType)
	{
		switch (fromType)
		{
		case TypeCode.Char:
			return (byte)(char)value;
		case TypeCode.Byte:
		{
			return (byte)value;
		}
		case TypeCode.Int16:
			return (byte)(short)value;
		case TypeCode.Int32:
			// Integer narrowing keeps the low 8 bits when unchecked: 300 becomes 44 and -1 becomes
			// 255.
			return (byte)(int)value;
		case TypeCode.Int64:
			return (byte)(long)value;
		case TypeCode.Single:
			// Floating sources are truncated toward zero, so 3.9f gives 3; values outside the byte
			// range give an unspecified result when unchecked.
			return (byte)(float)value;
		case TypeCode.Double:
			return (byte)(double)value;
		case TypeCode.SByte:
			return (byte)(sbyte)value;
		case TypeCode.UInt16:
			return (byte)(ushort)value;
		case TypeCode.UInt32:
			return (byte)(uint)value;
		case TypeCode.UInt64:
			return (byte)(ulong)value;
		case TypeCode.Decimal:
			// A decimal truncates toward zero, so 255.9m gives 255 while 256m throws
			// OverflowException.
			return (byte)(decimal)value;
		default:
			throw new InvalidOperationException();
		}
	}

	internal static short ToInt16(object value, TypeCode fromType)
	{
		switch (fromType)
		{
		case TypeCode.Char:
		{
			char charValue = (char)value;
			return (short)charValue;
		}
		case TypeCode.Byte:
		{
			byte byteValue = (byte)value;
			// Byte and SByte widen implicitly with no loss, so no cast is needed on these paths.
			return byteValue;
		}
		case TypeCode.Int16:
			return (short)value;
		case TypeCode.Int32:
			return (short)(int)value;
		case TypeCode.Int64:
			return (short)(long)value;
		case TypeCode.Single:
			return (short)(float)value;
		case TypeCode.Double:
			return (short)(double)value;
		case TypeCode.SByte:
			return (sbyte)value;
		case TypeCode.UInt16:
			// UInt16 values above 32767 wrap to negatives when unchecked, so 65535 becomes -1.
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

	internal static int ToInt32(object value, TypeCode fromType)
	{
		switch (fromType)
		{
		case TypeCode.Char:
		{
			char charValue = (char)value;
			// Char widens to its UTF-16 code unit, so 'A' gives 65.
			return charValue;
		}
		case TypeCode.Byte:
		{
			byte byteValue = (byte)value;
			return byteValue;
		}
		case TypeCode.Int16:
			return (short)value;
		case TypeCode.Int32:
			return (int)value;
		case TypeCode.Int64:
			return (int)(long)value;
		case TypeCode.Single:
			return (int)(float)value;
		case TypeCode.Double:
			// Truncation is toward zero on both signs: 2.5 gives 2 and -2.5 gives -2.
			return (int)(double)value;
		case TypeCode.SByte:
			return (sbyte)value;
		case TypeCode.UInt16:
			return (ushort)value;
		case TypeCode.UInt32:
			// A UInt32 above int.MaxValue reinterprets as negative when unchecked, so 4294967295
			// gives -1.
			return (int)(uint)value;
		case TypeCode.UInt64:
			return (int)(ulong)value;
		case TypeCode.Decimal:
			return (int)(decimal)value;
		default:
			throw new InvalidOperationException();
		}
	}

	internal static long ToInt64(object value, TypeCode fromType)
	{
		switch (fromType)
		{
		case TypeCode.Char:
		{
			char charValue = (char)value;
			return (long)charValue;
		}
		case TypeCode.Byte:
		{
			byte byteValue = (byte)value;
			return (long)byteValue;
		}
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
			// ulong.MaxValue reinterprets as -1 when unchecked; every value up to long.MaxValue
			// passes through unchanged.
			return (long)(ulong)value;
		case TypeCode.Decimal:
			return (long)(decimal)value;
		default:
			throw new InvalidOperationException();
		}
	}

	internal static float ToSingle(object value, TypeCode fromType)
	{
		switch (fromType)
		{
		case TypeCode.Char:
		{
			char charValue = (char)value;
			return charValue;
		}
		case TypeCode.Byte:
		{
			byte byteValue = (byte)value;
			return byteValue;
		}
		case TypeCode.Int16:
			return (short)value;
		case TypeCode.Int32:
			// An int beyond 2^24 may round, since float has a 24-bit significand: 16777217 becomes
			// 16777216.
			return (int)value;
		case TypeCode.Int64:
			return (long)value;
		case TypeCode.Single:
			return (float)value;
		case TypeCode.Double:
			// Narrowing double to float rounds to the nearest float and gives infinity when the
			// magnitude exceeds float's range.
			return (float)(double)value;
		case TypeCode.SByte:
			return (sbyte)value;
		case TypeCode.UInt16:
			return (ushort)value;
		case TypeCode.UInt32:
			return (float)(uint)value;
		case TypeCode.UInt64:
			return (float)(ulong)value;
		case TypeCode.Decimal:
			return (float)(float)(decimal)value;
		default:
			throw new InvalidOperationException();
		}
	}

	internal static double ToDouble(object value, TypeCode fromType)
	{
		switch (fromType)
		{
		case TypeCode.Char:
		{
			char charValue = (char)value;
			return charValue;
		}
		case TypeCode.Byte:
		{
			byte byteValue = (byte)value;
			return byteValue;
		}
		case TypeCode.Int16:
			return (short)value;
		case TypeCode.Int32:
			return (int)value;
		case TypeCode.Int64:
			// Long values above 2^53 can lose precision: 9007199254740993 becomes
			// 9007199254740992.
			return (long)value;
		case TypeCode.Single:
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
			// Decimal to double rounds to the nearest double and never throws.
			return (double)(double)(decimal)value;
		default:
			throw new InvalidOperationException();
		}
	}

	[LabelAttribute2("Do not need this method on Java.")]
	internal static sbyte ToSByte(object value, TypeCode fromType)
	{
		switch (fromType)
		{
		case TypeCode.Char:
			return (sbyte)(char)value;
		case TypeCode.Byte:
		{
			byte byteValue = (byte)value;
			// A byte above 127 reinterprets as negative when unchecked, so 200 gives -56.
			return (sbyte)byteValue;
		}
		case TypeCode.Int16:
			return (sbyte)(short)value;
		case TypeCode.Int32:
			return (sbyte)(int)value;
		case TypeCode.Int64:
			return (sbyte)(long)value;
		case TypeCode.Single:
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

	[LabelAttribute2("Do not need this method on Java.")]
	internal static ushort ToUInt16(object value, TypeCode fromType)
	{
		switch (fromType)
		{
		case TypeCode.Char:
		{
			char charValue = (char)value;
			return (ushort)charValue;
		}
		case TypeCode.Byte:
		{
			byte byteValue = (byte)value;
			return byteValue;
		}
		case TypeCode.Int16:
			// Negative Int16 values wrap when unchecked: -1 becomes 65535.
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
			// Larger unsigned sources keep only their low 16 bits when unchecked, so 65536 gives
			// 0.
			return (ushort)(uint)value;
		case TypeCode.UInt64:
			return (ushort)(ulong)value;
		case TypeCode.Decimal:
			return (ushort)(decimal)value;
		default:
			throw new InvalidOperationException();
		}
	}

	[LabelAttribute2("Do not need this method on Java.")]
	internal static uint ToUInt32(object value, TypeCode fromType)
	{
		switch (fromType)
		{
		case TypeCode.Char:
		{
			char charValue = (char)value;
			return (uint)charValue;
		}
		case TypeCode.Byte:
		{
			byte byteValue = (byte)value;
			return (uint)byteValue;
		}
		case TypeCode.Int16:
			return (uint)(short)value;
		case TypeCode.Int32:
			return (uint)(int)value;
		case TypeCode.Int64:
			// Only the low 32 bits of a long survive when unchecked, so 4294967296 gives 0.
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
			return (uint)(ulong)value;
		case TypeCode.Decimal:
			return (uint)(decimal)value;
		default:
			throw new InvalidOperationException();
		}
	}

	[LabelAttribute2("Do not need this method on Java.")]
	internal static ulong ToUInt64(object value, TypeCode fromType)
	{
		switch (fromType)
		{
		case TypeCode.Char:
		{
			char charValue = (char)value;
			return charValue;
		}
		case TypeCode.Byte:
		{
			byte byteValue = (byte)value;
			return byteValue;
		}
		case TypeCode.Int16:
			return (ulong)(short)value;
		case TypeCode.Int32:
			return (ulong)(int)value;
		case TypeCode.Int64:
			return (ulong)(long)value;
		case TypeCode.Single:
			return (ulong)(float)value;
		case TypeCode.Double:
			return (ulong)(double)value;
		case TypeCode.SByte:
			// SByte is sign-extended before reinterpretation, so -1 becomes 18446744073709551615
			// when unchecked.
			return (ulong)(sbyte)value;
		case TypeCode.UInt16:
			return (ushort)value;
		case TypeCode.UInt32:
			return (uint)value;
		case TypeCode.UInt64:
			return (ulong)value;
		case TypeCode.Decimal:
			// A decimal that truncates toward zero to below 0 or above ulong.MaxValue throws
			// OverflowException, while -0.5m gives 0.
			return (ulong)(decimal)value;
		default:
			throw new InvalidOperationException();
		}
	}

	[LabelAttribute2("Do not need this method on Java.")]
	internal static decimal ToDecimal(object value, TypeCode fromType)
	{
		switch (fromType)
		{
		case TypeCode.Char:
		{
			char charValue = (char)value;
			return charValue;
		}
		case TypeCode.Byte:
		{
			byte byteValue = (byte)value;
			return byteValue;
		}
		case TypeCode.Int16:
			return (short)value;
		case TypeCode.Int32:
			return (int)value;
		case TypeCode.Int64:
			return (long)value;
		case TypeCode.Single:
			// Float and double sources throw OverflowException for NaN, infinity or magnitudes
			// beyond decimal's range; integer sources convert exactly.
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
			return (decimal)(ulong)value;
		case TypeCode.Decimal:
			return (decimal)value;
		default:
			throw new InvalidOperationException();
		}
	}
}
