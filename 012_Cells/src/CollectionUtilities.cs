/*
 * Static helpers for comparing, hashing and printing untyped IEnumerable sequences, and for
 * listing or parsing the public static fields of a type. Equality compares items pairwise with
 * Equals and requires equal length. Hashes fold items with multiplier 31. The string builders
 * route through JoinItems and JoinFieldNames; the overloads without a separator supply pooled
 * prefix, suffix and separator strings.
 */
using System;
using System.Collections;
using System.Text;
using System.Reflection;
internal static class CollectionUtilities
{
	/// <summary>
	/// The same reference counts as equal, including both null, while exactly one null gives false.
	/// The loop fails on the first unequal item or when second runs out first. The trailing
	/// MoveNext fails it when second has extra items, so [1,2] against [1,2,3] is false.
	/// </summary>
	internal static bool SequenceEquals(System.Collections.IEnumerable first, System.Collections.IEnumerable second)
	{
		bool equal = (object)first == (object)second;
		if (!equal)
		{
			if (first != null)
			{
				if (second != null)
				{
					System.Collections.IEnumerator other = second.GetEnumerator();
					equal = true;
					foreach (object item in first)
					{
						if (other.MoveNext())
						{
							object otherItem = other.Current;
							if (item == otherItem || (item != null && item.Equals(otherItem)))
							{
								continue;
							}
							equal = false;
							break;
						}
						else
						{
							equal = false;
							break;
						}
					}
					if (equal && other.MoveNext())
					{
						equal = false;
					}
				}
			}
		}
		return equal;
	}
	internal static bool SequenceEquals(System.Collections.IEnumerable first, object second)
	{
		bool equal = (object)first == second;
		if (!equal)
		{
			if (first != null && second != null)
			{
				// Items are compared only when both objects have exactly the same runtime type, so
				// a List<int> and an int[] holding the same items are unequal.
				if (first.GetType() == second.GetType())
				{
					equal = SequenceEquals(first, second as System.Collections.IEnumerable);
				}
			}
		}
		return equal;
	}
	/// <summary>
	/// Adds 31 times the previous hash unless that hash is 0, so a zero seed leaves the value
	/// unchanged: CombineHash(0, 5) is 5 and CombineHash(2, 5) is 67. A null value counts as 0.
	/// </summary>
	internal static int CombineHash(int hash, object value)
	{
		int result = value != null ? value.GetHashCode() : 0;
		if (hash != 0)
		{
			result += hash * 31;
		}
		return result;
	}
	internal static int CombineHash(int hash, int value)
	{
		int result = value;
		if (hash != 0)
		{
			result += hash * 31;
		}
		return result;
	}
	/// <summary>
	/// Starts from 1 and folds in each item's hash with multiplier 31, with null items adding 0.
	/// Items hashing to 2 and 3 give (1*31+2)*31+3 = 1026.
	/// </summary>
	internal static int GetSequenceHashCode(System.Collections.IEnumerable items)
	{
		int hash = 1;
		if (items == null)
		{
			throw new System.ArgumentNullException(StringPool.Lookup(-187763012));
		}
		foreach (object item in items)
		{
			hash = hash * 31 + (item != null ? item.GetHashCode() : 0);
		}
		return hash;
	}
	internal static string ToDelimitedString(System.Collections.IEnumerable items)
	{
		return JoinItems(items, StringPool.Lookup(-187803666), StringPool.Lookup(-187794014), StringPool.Lookup(-187725979), StringPool.Lookup(-187763071));
	}
	internal static string ToDelimitedString(System.Collections.IEnumerable items, string separator)
	{
		return JoinItems(items, string.Empty, string.Empty, separator, string.Empty);
	}
	/// <summary>
	/// When nullText is null or empty, null items are skipped entirely and get no separator either;
	/// otherwise they print as nullText. DictionaryEntry items print as key=value, with a null
	/// entry value written as nullText.
	/// </summary>
	internal static string JoinItems(System.Collections.IEnumerable items, string prefix, string suffix, string separator, string nullText)
	{
		if (items == null)
		{
			throw new System.ArgumentNullException(StringPool.Lookup(-187763062));
		}
		System.Text.StringBuilder builder = new System.Text.StringBuilder(prefix);
		bool first = true;
		foreach (object item in items)
		{
			if (item == null && string.IsNullOrEmpty(nullText))
			{
				continue;
			}
			if (first)
			{
				first = false;
			}
			else
			{
				builder.Append(separator);
			}
			if (item == null)
			{
				builder.Append(nullText);
			}
			else if (item is System.Collections.DictionaryEntry)
			{
				System.Collections.DictionaryEntry entry = (System.Collections.DictionaryEntry)item;
				builder.Append(entry.Key.ToString());
				builder.Append('=');
				builder.Append(entry.Value == null ? nullText : entry.Value.ToString());
			}
			else
			{
				builder.Append(item.ToString());
			}
		}
		builder.Append(suffix);
		return builder.ToString();
	}
	internal static string GetFieldNames(System.Type type)
	{
		return JoinFieldNames(type, StringPool.Lookup(-187803666), StringPool.Lookup(-187794014), StringPool.Lookup(-187699752));
	}
	internal static string GetFieldNames(System.Type type, string separator)
	{
		return JoinFieldNames(type, string.Empty, string.Empty, separator);
	}
	internal static string JoinFieldNames(System.Type type, string prefix, string suffix, string separator)
	{
		if (type == (System.Type)null)
		{
			throw new System.ArgumentNullException(StringPool.Lookup(-187763041));
		}
		System.Text.StringBuilder builder = new System.Text.StringBuilder(prefix);
		// Only public static fields are listed, which for an enum are its named values. They
		// appear in whatever order reflection returns them.
		System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
		for (int i = 0; i < fields.Length; i++)
		{
			if (i > 0)
			{
				builder.Append(separator);
			}
			builder.Append(fields[i].Name);
		}
		builder.Append(suffix);
		return builder.ToString();
	}
	internal static int ParseEnumOrDefault(System.Type type, string value, bool ignoreCase)
	{
		if (type == (System.Type)null)
		{
			throw new System.ArgumentNullException(StringPool.Lookup(-187774624));
		}
		// A value that Enum.Parse rejects, including null (ArgumentNullException derives from
		// ArgumentException), is rethrown with a message that lists the type's public static field
		// names. Unboxing to int succeeds only for enums whose underlying type is int.
		try
		{
			return (int)System.Enum.Parse(type, value, ignoreCase);
		}
		catch (System.ArgumentException)
		{
			throw new System.ArgumentException(StringPool.Lookup(-187774603) + GetFieldNames(type));
		}
	}
}
