/*
 * Static helpers over framework calls: environment access, non-generic ArrayList and Hashtable
 * creation, invariant-culture case changes and ordinal string searches. Their results do not
 * depend on the current culture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;

internal abstract class StreamUtil
{
	private static readonly CompareInfo InvariantCompare = CultureInfo.InvariantCulture.CompareInfo;

	/// <summary>
	/// Read once when the type is first initialised.
	/// </summary>
	internal static readonly string NewLine = GetNewLine();

	private static string GetNewLine()
	{
		return Environment.NewLine;
	}

	/// <summary>
	/// Compares after invariant upper-casing, so culture settings do not change the result; a null
	/// argument throws from ToUpper.
	/// </summary>
	internal static bool EqualsIgnoreCase(string a, string b)
	{
		return ToUpperInvariant(a) == ToUpperInvariant(b);
	}

	/// <summary>
	/// Returns null both when the variable is not set and when reading it raises SecurityException.
	/// </summary>
	internal static string GetEnvironmentValue(string name)
	{
		try
		{
			return Environment.GetEnvironmentVariable(name);
		}
		catch (SecurityException)
		{
		}
		return null;
	}

	internal static Exception CreateNotImplemented(string message)
	{
		return new NotImplementedException(message);
	}

	internal static IList CreateArrayList()
	{
		return new ArrayList();
	}

	internal static IList CreateListWithCapacity(int capacity)
	{
		return new ArrayList(capacity);
	}

	internal static IList CopyToList(ICollection c)
	{
		return new ArrayList(c);
	}

	/// <summary>
	/// Copies items in enumeration order and accepts any IEnumerable, unlike CopyToList, which
	/// needs an ICollection.
	/// </summary>
	internal static IList ToList(IEnumerable a)
	{
		ArrayList arrayList = new ArrayList();
		IEnumerator enumerator = a.GetEnumerator();
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			arrayList.Add(current);
		}
		return arrayList;
	}

	internal static IDictionary CreateDictionary()
	{
		return new Hashtable();
	}

	internal static IDictionary CreateDictionaryWithCapacity(int initialCapacity)
	{
		return new Hashtable(initialCapacity);
	}

	internal static IDictionary CopyToDictionary(IDictionary t)
	{
		return new Hashtable(t);
	}

	internal static string ToLowerInvariant(string s)
	{
		return s.ToLower(CultureInfo.InvariantCulture);
	}

	internal static string ToUpperInvariant(string s)
	{
		return s.ToUpper(CultureInfo.InvariantCulture);
	}

	internal static void CloseStream(Stream stream)
	{
		stream.Close();
	}

	internal static void CloseWriter(TextWriter tw)
	{
		tw.Close();
	}

	/// <summary>
	/// Ordinal search compares character codes directly and returns −1 when subStr does not occur.
	/// </summary>
	internal static int IndexOfOrdinal(string str, string subStr)
	{
		return InvariantCompare.IndexOf(str, subStr, CompareOptions.Ordinal);
	}

	internal static int LastIndexOfOrdinal(string str, string subStr)
	{
		return InvariantCompare.LastIndexOf(str, subStr, CompareOptions.Ordinal);
	}

	internal static bool StartsWithOrdinal(string s, string sub)
	{
		return InvariantCompare.IsPrefix(s, sub, CompareOptions.Ordinal);
	}

	internal static bool EndsWithOrdinal(string s, string sub)
	{
		return InvariantCompare.IsSuffix(s, sub, CompareOptions.Ordinal);
	}

	internal static string GetTypeName(object a)
	{
		return a.GetType().FullName;
	}
}
