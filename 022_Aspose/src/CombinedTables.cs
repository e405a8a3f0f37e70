/*
 * At type initialization, builds one int array by concatenating the keys from TableSourceA, then
 * those from TableSourceB.
 */
using System;

internal static class CombinedTables
{
	private static readonly int[] combinedKeys;

	static CombinedTables()
	{
		var keys1 = TableSourceA.frz();
		var keys2 = TableSourceB.rhz();
		var keys = new int[keys1.Length + keys2.Length];
		keys1.CopyTo(keys, 0);
		// The second array starts right after the first, so lengths 3 and 2 place the second
		// array's keys at indices 3 and 4.
		keys2.CopyTo(keys, keys1.Length);
		combinedKeys = keys;
	}
}
