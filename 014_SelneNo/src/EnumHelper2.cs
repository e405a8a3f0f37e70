/*
 * Converts between enum values and text, optionally encoding member names through
 * EncodingOptionsBase. Each enum type and options pair gets a cached descriptor holding the member
 * names, their values widened to ulong, and labels. The labels are the names encoded by the
 * options, or the plain names when no options are given. TryGetName turns a value into a label, by
 * binary search for plain enums or by composing flags. ParseEnum goes the other way and accepts a
 * label, a number or a comma list. GetFlags splits a [Flags] value into its defined members.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Text;

internal static class EnumHelper2
{
	/// <summary>
	/// Descriptors come from CreateDescriptor, keyed by type and options. One type looked up with
	/// different options therefore gets separate descriptors.
	/// </summary>
	private static readonly CopyOnWriteCache<ValuePair2<Type, EncodingOptionsBase>, DataDescriptor> cache = new CopyOnWriteCache<ValuePair2<Type, EncodingOptionsBase>, DataDescriptor>(new EntryConverterFunc<ValuePair2<Type, EncodingOptionsBase>, DataDescriptor>(CreateDescriptor));

	/// <summary>
	/// Shared options used when TryGetName is called with useOptions set to true.
	/// </summary>
	private static TextPropertyBase defaultOptions = new TextPropertyBase();

	private static DataDescriptor CreateDescriptor(ValuePair2<Type, EncodingOptionsBase> key)
	{
		Type type = key.First;
		string[] names = Enum.GetNames(type);
		string[] labels = new string[names.Length];
		ulong[] values = new ulong[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			string name = names[i];
			// Fields are looked up by name, including non-public ones, to read each constant's
			// value. Values keeps the order of Enum.GetNames, and TryGetName's binary search needs
			// that order to be ascending.
			FieldInfo fieldInfo = type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			values[i] = ToUInt64(fieldInfo.GetValue(null));
			bool quote = false;
			// Names are encoded unquoted.
			labels[i] = key.Second != null ? key.Second.EncodeQuoted(name, quote) : name;
		}
		return new DataDescriptor(type.IsDefined(typeof(FlagsAttribute), false), values, names, labels);
	}

	/// <summary>
	/// Lists every nonzero defined member whose bits are all set in value, composites included.
	/// With Read=1, Write=2 and ReadWrite=3, the value 3 gives Read, Write and ReadWrite. Bits that
	/// match no member are ignored. If nothing matches, the list holds the zero member when the
	/// enum defines one, and is empty otherwise.
	/// </summary>
	public static IList<T> GetFlags<T>(T value) where T : struct
	{
		Type type = typeof(T);
		if (!type.IsDefined(typeof(FlagsAttribute), false))
		{
			throw new ArgumentException(StringHelper.Format(StringTable.GetString(1523573401), CultureInfo.InvariantCulture, type));
		}
		ulong bits = ToUInt64(value);
		DataDescriptor descriptor = GetEnumInfo(type);
		IList<T> list = new List<T>();
		for (int i = 0; i < descriptor.Values.Length; i++)
		{
			ulong flag = descriptor.Values[i];
			if ((bits & flag) == flag && flag != 0UL)
			{
				list.Add((T)Enum.ToObject(type, flag));
			}
		}
		if (list.Count == 0)
		{
			if (CollectionHelper.Any<ulong>(descriptor.Values, flag => flag == 0UL))
			{
				list.Add(default(T));
			}
		}
		return list;
	}

	public static bool TryGetName(Type type, object value, bool useOptions, [NotNullWhen(true)] out string text)
	{
		// True selects the shared default options; false passes null, so raw names are used.
		return TryGetName(type, value, (EncodingOptionsBase)(useOptions ? defaultOptions : null), out text);
	}

	public static bool TryGetName(Type type, object value, EncodingOptionsBase options, [NotNullWhen(true)] out string text)
	{
		DataDescriptor descriptor = cache.Get(new ValuePair2<Type, EncodingOptionsBase>(type, options));
		ulong bits = ToUInt64(value);
		// Plain enums need an exact value match. Flags enums are composed by FormatFlags, which
		// returns null when the value cannot be expressed.
		if (!descriptor.Flag)
		{
			int index = Array.BinarySearch<ulong>(descriptor.Values, bits);
			if (index >= 0)
			{
				text = descriptor.Labels[index];
				return true;
			}
			text = null;
			return false;
		}
		text = FormatFlags(descriptor, bits);
		return text != null;
	}

	/// <summary>
	/// Removes the largest members first and prepends each label, so output lists members in
	/// ascending order and composites win over their parts. Example with A=1, B=2, C=4 and value 5:
	/// C leaves 1, B is skipped, A leaves 0, giving A, separator, C. Leftover bits give null, and
	/// zero gives the zero member's label or null.
	/// </summary>
	private static string FormatFlags(DataDescriptor descriptor, ulong value)
	{
		string[] labels = descriptor.Labels;
		ulong[] flagValues = descriptor.Values;
		int index = flagValues.Length - 1;
		StringBuilder stringBuilder = new StringBuilder();
		bool first = true;
		ulong original = value;
		for (; index >= 0; index--)
		{
			// A zero member sits first in ascending order and would match any value, so it is
			// never combined with others.
			if (index == 0 && flagValues[index] == 0UL)
			{
				break;
			}
			if ((value & flagValues[index]) == flagValues[index])
			{
				value -= flagValues[index];
				if (!first)
				{
					stringBuilder.Insert(0, StringTable.GetString(1522931808));
				}
				string label = labels[index];
				stringBuilder.Insert(0, label);
				first = false;
			}
		}
		string text;
		if (value != 0UL)
		{
			text = null;
		}
		else if (original == 0UL)
		{
			text = (flagValues.Length != 0 && flagValues[0] == 0UL) ? labels[0] : null;
		}
		else
		{
			text = stringBuilder.ToString();
		}
		return text;
	}

	public static DataDescriptor GetEnumInfo(Type type)
	{
		return cache.Get(new ValuePair2<Type, EncodingOptionsBase>(type, null));
	}

	/// <summary>
	/// Signed values are sign-extended, so an int -1 becomes 0xFFFFFFFFFFFFFFFF; a bool becomes 0
	/// or 1. Any other type code throws InvalidOperationException.
	/// </summary>
	private static ulong ToUInt64(object value)
	{
		bool isNullable;
		switch (TypeCodeResolver.GetTypeCode(value.GetType(), out isNullable))
		{
		case TypeCodeKind.SByte:
			return (ulong)(sbyte)value;
		case TypeCodeKind.Byte:
			return (byte)value;
		case TypeCodeKind.Boolean:
			return Convert.ToByte((bool)value);
		case TypeCodeKind.Int16:
			return (ulong)(short)value;
		case TypeCodeKind.UInt16:
			return (ushort)value;
		case TypeCodeKind.Char:
			return (char)value;
		case TypeCodeKind.UInt32:
			return (uint)value;
		case TypeCodeKind.Int32:
			return (ulong)(int)value;
		case TypeCodeKind.UInt64:
			return (ulong)value;
		case TypeCodeKind.Int64:
			return (ulong)(long)value;
		default:
			throw new InvalidOperationException(StringTable.GetString(1523326306));
		}
	}

	/// <summary>
	/// Tries three things in order. First, an exact ordinal match of the whole string against the
	/// labels. Second, a number, if the first non-blank character is a digit or sign. Third, a
	/// comma list of labels or names whose values are OR-ed together. A null type or value, or a
	/// non-enum type, is rejected up front.
	/// </summary>
	public static object ParseEnum(Type type, EncodingOptionsBase options, string value, bool rejectNumeric)
	{
		ArgumentGuard.RequireNotNull(type, StringTable.GetString(1523326277));
		ArgumentGuard.RequireNotNull(value, StringTable.GetString(1522930929));
		if (!ReflectionHelpers2.IsEnumType(type))
		{
			throw new ArgumentException(StringTable.GetString(1523326282), StringTable.GetString(1523326225));
		}
		DataDescriptor descriptor = cache.Get(new ValuePair2<Type, EncodingOptionsBase>(type, options));
		string[] names = descriptor.Names;
		string[] labels = descriptor.Labels;
		ulong[] underlyingValues = descriptor.Values;
		int? match = FindIndex(labels, value, 0, value.Length, StringComparison.Ordinal);
		if (match.HasValue)
		{
			return Enum.ToObject(type, underlyingValues[match.Value]);
		}
		int firstNonWhitespace = -1;
		for (int i = 0; i < value.Length; i++)
		{
			if (!char.IsWhiteSpace(value[i]))
			{
				firstNonWhitespace = i;
				break;
			}
		}
		// Empty or all-whitespace input fails here, once no label has matched it.
		if (firstNonWhitespace == -1)
		{
			throw new ArgumentException(StringTable.GetString(1523326234));
		}
		char firstChar = value[firstNonWhitespace];
		if (char.IsDigit(firstChar) || firstChar == '-' || firstChar == '+')
		{
			Type underlyingType = Enum.GetUnderlyingType(type);
			value = value.Trim();
			object number = null;
			try
			{
				// Only FormatException falls through to name parsing. A number out of range for
				// the underlying type, such as 300 for a byte enum, raises OverflowException from
				// Convert.ChangeType.
				number = Convert.ChangeType(value, underlyingType, CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
			}
			if (number != null)
			{
				// A parsed number need not equal a defined member, while rejectNumeric refuses
				// numeric input altogether.
				if (rejectNumeric)
				{
					throw new FormatException(StringHelper.Format(StringTable.GetString(1523326426), CultureInfo.InvariantCulture, value));
				}
				return Enum.ToObject(type, number);
			}
		}
		ulong result = 0UL;
		int start = firstNonWhitespace;
		// Each pass handles one comma segment; after the last one, start becomes value.Length + 1
		// and the loop ends. An empty segment, as after a trailing comma, matches only an empty
		// label or name.
		while (start <= value.Length)
		{
			int separator = value.IndexOf(',', start);
			if (separator == -1)
			{
				separator = value.Length;
			}
			int end = separator;
			while (start < separator && char.IsWhiteSpace(value[start]))
			{
				start++;
			}
			while (end > start && char.IsWhiteSpace(value[end - 1]))
			{
				end--;
			}
			int length = end - start;
			// Ordinal matching on labels, then names, comes before the case-insensitive pass, so
			// an exact spelling wins. For "Read, write" with Read=1 and Write=2, the second
			// segment matches only when case is ignored, and the result is 3.
			match = FindInLabelsOrNames(value, names, labels, start, length, StringComparison.Ordinal);
			if (!match.HasValue)
			{
				match = FindInLabelsOrNames(value, names, labels, start, length, StringComparison.OrdinalIgnoreCase);
			}
			if (!match.HasValue)
			{
				// One unmatched segment abandons the list. The whole string gets a last
				// case-insensitive try against the labels before the ArgumentException.
				match = FindIndex(labels, value, 0, value.Length, StringComparison.OrdinalIgnoreCase);
				if (match.HasValue)
				{
					return Enum.ToObject(type, underlyingValues[match.Value]);
				}
				throw new ArgumentException(StringHelper.Format(StringTable.GetString(1523326383), CultureInfo.InvariantCulture, value));
			}
			result |= underlyingValues[match.Value];
			start = separator + 1;
		}
		return Enum.ToObject(type, result);
	}

	private static int? FindInLabelsOrNames(string value, string[] names, string[] labels, int start, int length, StringComparison comparison)
	{
		int? index = FindIndex(labels, value, start, length, comparison);
		if (!index.HasValue)
		{
			index = FindIndex(names, value, start, length, comparison);
		}
		return index;
	}

	/// <summary>
	/// Returns the first candidate, in array order, that has exactly the given length and equals
	/// that slice of value.
	/// </summary>
	private static int? FindIndex(string[] candidates, string value, int start, int length, StringComparison comparison)
	{
		for (int i = 0; i < candidates.Length; i++)
		{
			if (candidates[i].Length == length && string.Compare(candidates[i], 0, value, start, length, comparison) == 0)
			{
				return i;
			}
		}
		return null;
	}
}
