/*
 * Helpers over non-generic IDictionary that fill one map (or a map and its reverse) from a flat
 * key/value array, look up a key with a default or an exception, and test that every bit of a mask
 * is set.
 */
using System;
using System.Collections;

internal static class DictionaryHelpers
{
	public static void FillPairs(object[] pvalues, IDictionary out1, IDictionary out2)
	{
		int num = 0;
		// Pairs are read two at a time, so an odd trailing element is ignored; for example, 5
		// elements give 2 pairs.
		int num2 = pvalues.Length / 2;
		while (num < num2)
		{
			out1.Add(pvalues[num * 2], pvalues[num * 2 + 1]);
			if (out2 != null)
			{
				// The optional second map gets the reverse mapping, so repeated values throw here
				// just as repeated keys do in the first map.
				out2.Add(pvalues[num * 2 + 1], pvalues[num * 2]);
			}
			num++;
		}
	}

	public static object GetOrFallback(IDictionary pmap, object pname, object pdefault)
	{
		if (pname != null)
		{
			object obj = pmap[pname];
			if (obj != null)
			{
				return obj;
			}
		}
		if (pdefault != null)
		{
			return pdefault;
		}
		// Reached when the key is null or maps to null and no default was given.
		throw new InvalidOperationException(string.Format(StringDecoder.DecodeString(312485560), pname));
	}

	public static object GetValue(IDictionary pmap, object pvalue)
	{
		return GetOrFallback(pmap, pvalue, null);
	}

	public static object LookupOrNull(IDictionary pmap, object pvalue)
	{
		if (pvalue == null)
		{
			return null;
		}
		return pmap[pvalue];
	}

	public static bool MaskEquals(int pvalue, int pmask)
	{
		return (pvalue & pmask) == pmask;
	}
}
