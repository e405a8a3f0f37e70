/*
 * Builds a NameCodeTable by pairing each name with the code at the same index, rejecting arrays of
 * unequal length.
 */
using System;

internal static class AttributeListFactory
{
	internal static NameCodeTable CreateAttributeList(string[] names, int[] codes)
	{
		if (names.Length != codes.Length)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076759989));
		}
		NameCodeTable table = new NameCodeTable();
		for (int i = 0; i != names.Length; ++i)
		{
			table.Add(names[i], codes[i]);
		}
		return table;
	}
}
