/*
 * Converts enum values to and from names, using per-type metadata built once by reflection and
 * cached. CreateEnumInfo reads every declared name with its value as a ulong, an optional filtered
 * label per name, and whether the type has FlagsAttribute. The cache is keyed by the enum type and
 * the filter together, so each filter gets its own labels. TryFormat names one exact value or
 * joins the names of flags. DecomposeFlags splits a flags value into its members. ParseEnum
 * accepts a label, a number or a comma-separated list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

internal static class EnumFlagsHelper
{
	/// <summary>
	/// A null filter in the key means the labels equal the declared names.
	/// </summary>
	private static readonly ContractCache<TypePairKey<Type, StringFilterBase>, ParameterSet> enumInfoCache = new ContractCache<TypePairKey<Type, StringFilterBase>, ParameterSet>(new KeySelector<TypePairKey<Type, StringFilterBase>, ParameterSet>(CreateEnumInfo));

	private static BoolOptionsFormatter defaultFilter = new BoolOptionsFormatter();

	private static ParameterSet CreateEnumInfo(TypePairKey<Type, StringFilterBase> key)
	{
		Type enumType = key.First;
		// Enum.GetNames orders names by unsigned value, so values comes out ascending. TryFormat's
		// binary search and FormatFlags' high-to-low walk both depend on this order.
		string[] names = Enum.GetNames(enumType);
		string[] resolvedNames = new string[names.Length];
		ulong[] values = new ulong[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			string name = names[i];
			FieldInfo field = enumType.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			values[i] = ToUInt64(field.GetValue(null));
			resolvedNames[i] = key.Second != null ? key.Second.ApplyWithFlag(name, false) : name;
		}
		return new ParameterSet(enumType.IsDefined(typeof(FlagsAttribute), false), values, names, resolvedNames);
	}

	public static IList<T> DecomposeFlags<T>(T value) where T : struct
	{
		Type enumType = typeof(T);
		if (!enumType.IsDefined(typeof(FlagsAttribute), false))
		{
			throw new ArgumentException(KeyComparisons.FormatWith(StringTable.DecodeString(2109270647), CultureInfo.InvariantCulture, enumType));
		}
		ulong items = ToUInt64(value);
		ParameterSet enumInfo = GetEnumInfo(enumType);
		IList<T> list = new List<T>();
		for (int i = 0; i < enumInfo.values.Length; i++)
		{
			ulong flag = enumInfo.values[i];
			// A member counts only if all its bits are set and it is not zero. For example, with
			// A=1, B=2 and AB=3, value 3 yields A, B and AB, because composite members match too.
			if ((items & flag) == flag && flag != 0UL)
			{
				list.Add((T)Enum.ToObject(enumType, flag));
			}
		}
		// When nothing matched, as for value 0, the list holds default(T) only if the type
		// declares a zero member; otherwise it stays empty.
		if (list.Count == 0 && ArrayHelper4.Any<ulong>(enumInfo.values, v => v == 0UL))
		{
			list.Add(default(T));
		}
		return list;
	}

	public static bool TryFormatDefault(Type enumType, object value, bool useFilter, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out string name)
	{
		return TryFormat(enumType, value, useFilter ? defaultFilter : null, out name);
	}

	public static bool TryFormat(Type enumType, object value, StringFilterBase filter, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out string name)
	{
		ParameterSet enumInfo = enumInfoCache.Get(new TypePairKey<Type, StringFilterBase>(enumType, filter));
		ulong number = ToUInt64(value);
		// enabled records whether the type has FlagsAttribute. Flags types go through FormatFlags,
		// and a value whose bits cannot all be named yields false.
		if (enumInfo.enabled)
		{
			name = FormatFlags(enumInfo, number);
			return name != null;
		}
		// Non-flags types need an exact value, and BinarySearch returns a negative index for any
		// value not declared. If two names share one value, either label may come back.
		int index = Array.BinarySearch<ulong>(enumInfo.values, number);
		if (index < 0)
		{
			name = null;
			return false;
		}
		name = enumInfo.labels[index];
		return true;
	}

	private static string FormatFlags(ParameterSet enumInfo, ulong value)
	{
		string[] labels = enumInfo.labels;
		ulong[] array = enumInfo.values;
		// Walks members from the highest value down, taking each whose bits are all still present,
		// so composites win over their parts. Labels are inserted at the front, so the result
		// reads ascending. For example, with A=1, B=2, C=4 and value 5, C is taken first, leaving
		// 1, then A, giving A, separator, C.
		int index = array.Length - 1;
		StringBuilder stringBuilder = new StringBuilder();
		bool isFirst = true;
		ulong original = value;
		while (index >= 0)
		{
			// A zero member at index 0 would match every value, so the walk stops before it; it is
			// used only below, for value 0.
			if (index == 0 && array[index] == 0UL)
			{
				break;
			}
			if ((value & array[index]) == array[index])
			{
				value -= array[index];
				if (!isFirst)
				{
					stringBuilder.Insert(0, StringTable.DecodeString(2109500827));
				}
				string label = labels[index];
				stringBuilder.Insert(0, label);
				isFirst = false;
			}
			index--;
		}
		string result;
		// Leftover bits mean no member set covers the value, so the result is null. Value 0 gives
		// the zero member's label, or null if the type has none.
		if (value != 0UL)
		{
			result = null;
		}
		else if (original == 0UL)
		{
			if (array.Length != 0 && array[0] == 0UL)
			{
				result = labels[0];
			}
			else
			{
				result = null;
			}
		}
		else
		{
			result = stringBuilder.ToString();
		}
		return result;
	}

	public static ParameterSet GetEnumInfo(Type enumType)
	{
		return enumInfoCache.Get(new TypePairKey<Type, StringFilterBase>(enumType, null));
	}

	private static ulong ToUInt64(object value)
	{
		bool isEnum;
		// Signed values are sign-extended, so int -1 becomes 0xFFFFFFFFFFFFFFFF. A bool maps to 0
		// or 1, and any other type code throws InvalidOperationException.
		switch (NumericHelper.GetTypeCode(value.GetType(), out isEnum))
		{
			case TypeDescriptor.Boolean:
				return Convert.ToByte((bool)value);

			case TypeDescriptor.Char:
				return (ulong)((char)value);

			case TypeDescriptor.Byte:
				return (ulong)((byte)value);

			case TypeDescriptor.Int16:
				return (ulong)((short)value);

			case TypeDescriptor.UInt16:
				return (ulong)((ushort)value);

			case TypeDescriptor.Int32:
				return (ulong)((int)value);

			case TypeDescriptor.UInt32:
				return (ulong)((uint)value);

			case TypeDescriptor.Int64:
				return (ulong)((long)value);

			case TypeDescriptor.UInt64:
				return (ulong)value;

			case TypeDescriptor.SByte:
				return (ulong)((sbyte)value);

			default:
				throw new InvalidOperationException(StringTable.DecodeString(2109270402));
		}
	}

	public static object ParseEnum(Type enumType, StringFilterBase filter, string value, bool disallowNumber)
	{
		ArgumentCheck.NotNull(enumType, StringTable.DecodeString(2109270459));
		ArgumentCheck.NotNull(value, StringTable.DecodeString(2109497878));
		if (!TypeReflectionExtensions.IsEnumType(enumType))
		{
			throw new ArgumentException(StringTable.DecodeString(2109270442), StringTable.DecodeString(2109270479));
		}
		ParameterSet enumInfo = enumInfoCache.Get(new TypePairKey<Type, StringFilterBase>(enumType, filter));
		string[] names = enumInfo.keys;
		string[] labels = enumInfo.labels;
		ulong[] values = enumInfo.values;
		// An exact ordinal match of the whole string against the labels wins before any trimming
		// or splitting.
		int? match = FindIndex(labels, value, 0, value.Length, StringComparison.Ordinal);
		if (match != null)
		{
			return Enum.ToObject(enumType, values[match.Value]);
		}
		// Finds the first non-whitespace character. An empty or all-whitespace value throws
		// ArgumentException.
		int start = -1;
		for (int i = 0; i < value.Length; i++)
		{
			if (!char.IsWhiteSpace(value[i]))
			{
				start = i;
				break;
			}
		}
		if (start == -1)
		{
			throw new ArgumentException(StringTable.DecodeString(2109270522));
		}
		char first = value[start];
		// A leading digit or sign is tried as a number of the underlying type, so " 5 " becomes 5
		// even if no member has that value. A FormatException is swallowed so that text such as
		// "1st" falls through to name parsing. disallowNumber turns a successful parse into a
		// FormatException.
		if (char.IsDigit(first) || first == '-' || first == '+')
		{
			Type underlyingType = Enum.GetUnderlyingType(enumType);
			value = value.Trim();
			object number = null;
			try
			{
				number = Convert.ChangeType(value, underlyingType, CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
			}
			if (number != null)
			{
				if (disallowNumber)
				{
					throw new FormatException(KeyComparisons.FormatWith(StringTable.DecodeString(2109270330), CultureInfo.InvariantCulture, value));
				}
				return Enum.ToObject(enumType, number);
			}
		}
		ulong result = 0UL;
		int position = start;
		// Splits on commas and ORs the value of each trimmed token. For example, "A, C" with A=1
		// and C=4 gives 5.
		while (position <= value.Length)
		{
			int separator = value.IndexOf(',', position);
			if (separator == -1)
			{
				separator = value.Length;
			}
			int tokenEnd = separator;
			while (position < separator && char.IsWhiteSpace(value[position]))
			{
				position++;
			}
			while (tokenEnd > position && char.IsWhiteSpace(value[tokenEnd - 1]))
			{
				tokenEnd--;
			}
			int length = tokenEnd - position;
			// Each token is tried against labels and then names, first ordinally and then ignoring
			// case.
			match = FindMatch(value, names, labels, position, length, StringComparison.Ordinal);
			if (match == null)
			{
				match = FindMatch(value, names, labels, position, length, StringComparison.OrdinalIgnoreCase);
			}
			// If a token matches nothing, the whole string gets one last case-insensitive label
			// match before ArgumentException is thrown.
			if (match == null)
			{
				match = FindIndex(labels, value, 0, value.Length, StringComparison.OrdinalIgnoreCase);
				if (match != null)
				{
					return Enum.ToObject(enumType, values[match.Value]);
				}
				throw new ArgumentException(KeyComparisons.FormatWith(StringTable.DecodeString(2109270337), CultureInfo.InvariantCulture, value));
			}
			result |= values[match.Value];
			position = separator + 1;
		}
		return Enum.ToObject(enumType, result);
	}

	/// <summary>
	/// Labels are searched before declared names, so a label shadows a declared name with the same
	/// text.
	/// </summary>
	private static int? FindMatch(string value, string[] names, string[] labels, int start, int length, StringComparison comparison)
	{
		int? index = FindIndex(labels, value, start, length, comparison);
		if (index == null)
		{
			index = FindIndex(names, value, start, length, comparison);
		}
		return index;
	}

	private static int? FindIndex(string[] candidates, string value, int start, int length, StringComparison comparison)
	{
		for (int i = 0; i < candidates.Length; i++)
		{
			// The length check rules out prefixes before comparing value[start..start+length), and
			// the lowest matching index wins.
			if (candidates[i].Length == length && string.Compare(candidates[i], 0, value, start, length, comparison) == 0)
			{
				return new int?(i);
			}
		}
		return null;
	}
}
