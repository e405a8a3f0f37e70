/*
 * Builds a table for an enum type and an optional name transform, holding the enum's names,
 * display names and values widened to ulong, plus whether the type carries FlagsAttribute. Tables
 * are kept in a LazyCache that builds them through BuildCodeTable. GetEnumInfo always passes a
 * null transform, so the display names in its tables equal the declared names.
 */
using System;
using System.Reflection;

/// <summary>
/// Caches the names and values of enum types.
/// </summary>
internal static class EnumInfoCache
{
	private static readonly LazyCache<Pair2<Type, FlagStringBase>, CodeTable> Cache =
		new LazyCache<Pair2<Type, FlagStringBase>, CodeTable>(new Func<Pair2<Type, FlagStringBase>, CodeTable>(BuildCodeTable));

	private static CodeTable BuildCodeTable(Pair2<Type, FlagStringBase> key)
	{
		Type enumType = key.First;
		string[] names = Enum.GetNames(enumType);
		string[] displayNames = new string[names.Length];
		ulong[] values = new ulong[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			string name = names[i];
			FieldInfo field = enumType.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			// Reads each named static field through reflection; a name, its display name and its
			// value share one array index.
			values[i] = ToUInt64(field.GetValue(null));
			displayNames[i] = key.Second != null ? key.Second.ApplyTransform(name, false) : name;
		}

		return new CodeTable(enumType.IsDefined(typeof(FlagsAttribute), false), values, names, displayNames);
	}

	public static CodeTable GetEnumInfo(Type enumType)
	{
		return Cache.Get(new Pair2<Type, FlagStringBase>(enumType, null));
	}

	private static ulong ToUInt64(object value)
	{
		bool isEnum;
		// Signed types are sign-extended, so an Int32 value of -2 becomes 18446744073709551614,
		// and true becomes 1. Any type code outside this switch throws InvalidOperationException.
		switch (TypeCodes.GetTypeCode(value.GetType(), out isEnum))
		{
			case PrimitiveTypeCode.SByte:
				return (ulong)(sbyte)value;
			case PrimitiveTypeCode.Byte:
				return (byte)value;
			case PrimitiveTypeCode.Boolean:
				return Convert.ToByte((bool)value);
			case PrimitiveTypeCode.Int16:
				return (ulong)(short)value;
			case PrimitiveTypeCode.UInt16:
				return (ushort)value;
			case PrimitiveTypeCode.Char:
				return (char)value;
			case PrimitiveTypeCode.UInt32:
				return (uint)value;
			case PrimitiveTypeCode.Int32:
				return (ulong)(int)value;
			case PrimitiveTypeCode.UInt64:
				return (ulong)value;
			case PrimitiveTypeCode.Int64:
				return (ulong)(long)value;
			default:
				throw new InvalidOperationException(ResourceStrings2.GetString(-922959006));
		}
	}
}
