/*
 * Converts boxed values toward a target Type. Strings are parsed into numeric or enum types, boxed
 * doubles and booleans are turned into char or enum values, and a set of type tests tells which
 * types count as simple. Targets outside each method's list get the value back unchanged.
 */
using System;
using System.Globalization;

[MetadataAttribute("Manual porting by design.")]
internal sealed class TypeConversionHelper
{
	internal static readonly Type DateTimeType = typeof(System.DateTime);
	internal static readonly object DbNullValue = System.DBNull.Value;

	/// <summary>
	/// Value must be a string for every numeric or enum target, or the cast throws
	/// InvalidCastException. NumberStyles.Any with the current culture allows signs, parentheses,
	/// thousands separators, currency symbols and exponents, so under an en-US culture "(1,234)"
	/// parses to -1234 for int. Enum names are matched ignoring case.
	/// </summary>
	internal static object ConvertValue(object value, Type targetType)
	{
		if (targetType == typeof(byte))
		{
			return byte.Parse((string)value, NumberStyles.Any);
		}
		else if (targetType == typeof(sbyte))
		{
			return sbyte.Parse((string)value, NumberStyles.Any);
		}
		else if (targetType == typeof(short))
		{
			return short.Parse((string)value, NumberStyles.Any);
		}
		else if (targetType == typeof(ushort))
		{
			return ushort.Parse((string)value, NumberStyles.Any);
		}
		else if (targetType == typeof(int))
		{
			return int.Parse((string)value, NumberStyles.Any);
		}
		else if (targetType == typeof(uint))
		{
			return uint.Parse((string)value, NumberStyles.Any);
		}
		else if (targetType == typeof(long))
		{
			return long.Parse((string)value, NumberStyles.Any);
		}
		else if (targetType == typeof(ulong))
		{
			return ulong.Parse((string)value, NumberStyles.Any);
		}
		else if (targetType == typeof(decimal))
		{
			return decimal.Parse((string)value, NumberStyles.Any);
		}
		else if (targetType == typeof(double))
		{
			return double.Parse((string)value, NumberStyles.Any);
		}
		else if (targetType == typeof(float))
		{
			return float.Parse((string)value, NumberStyles.Any);
		}
		else if (targetType.IsEnum)
		{
			return System.Enum.Parse(targetType, (string)value, true);
		}
		// Strings, DateTime, bool, char and any other target fall through with the input returned
		// as is.
		return value;
	}

	internal static bool IsConvertibleType(Type type)
	{
		return IsSimpleType(type);
	}

	internal static object CoerceValue(object value, Type targetType)
	{
		return value;
	}

	internal static bool IsDateOrString(Type type)
	{
		if (type == typeof(System.DateTime))
		{
			return true;
		}
		if (type == typeof(string))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Value must be exactly a boxed double, and the casts truncate: 65.9 becomes 65 and then the
	/// char 'A', and enum values are truncated to long first.
	/// </summary>
	internal static object ConvertNumericValue(object value, Type targetType)
	{
		if (targetType == typeof(char))
		{
			return (char)((ushort)(double)value);
		}
		else if (targetType.IsEnum)
		{
			return System.Enum.ToObject(targetType, (long)(double)value);
		}
		return value;
	}

	internal static bool IsNotDateSimpleType(Type type)
	{
		if (type == typeof(System.DateTime))
		{
			return false;
		}
		return TypeConversionHelper.IsSimpleType(type);
	}

	internal static object ConvertFromBoolean(object value, Type targetType)
	{
		// true converts to 1 and false to 0, giving char 1 or 0, or the enum member with that
		// underlying value.
		if (targetType == typeof(char))
		{
			return (char)System.Convert.ToInt32((bool)value);
		}
		else if (targetType.IsEnum)
		{
			return System.Enum.ToObject(targetType, System.Convert.ToInt64((bool)value));
		}
		return value;
	}

	/// <summary>
	/// Same test as IsNotDateSimpleType: every simple type except DateTime.
	/// </summary>
	internal static bool IsNotDateType(Type type)
	{
		if (type == typeof(System.DateTime))
		{
			return false;
		}
		return IsSimpleType(type);
	}

	/// <summary>
	/// Simple means string, DateTime, bool, char, the eleven built-in numeric types from byte to
	/// float, or any enum.
	/// </summary>
	private static bool IsSimpleType(Type type)
	{
		if (type == typeof(string))
		{
			return true;
		}
		if (type == typeof(System.DateTime))
		{
			return true;
		}
		if (type == typeof(bool))
		{
			return true;
		}
		if (type == typeof(char))
		{
			return true;
		}
		if (type == typeof(byte))
		{
			return true;
		}
		if (type == typeof(sbyte))
		{
			return true;
		}
		if (type == typeof(short))
		{
			return true;
		}
		if (type == typeof(ushort))
		{
			return true;
		}
		if (type == typeof(int))
		{
			return true;
		}
		if (type == typeof(uint))
		{
			return true;
		}
		if (type == typeof(long))
		{
			return true;
		}
		if (type == typeof(ulong))
		{
			return true;
		}
		if (type == typeof(decimal))
		{
			return true;
		}
		if (type == typeof(double))
		{
			return true;
		}
		if (type == typeof(float))
		{
			return true;
		}
		return type.IsEnum;
	}
}
