/*
 * Holds two hashtables, both created empty at construction, for callers to fill and query.
 */
using System.Collections;

internal sealed class LookupTables3
{
	internal Hashtable primaryTable;

	internal Hashtable secondaryTable;

	internal LookupTables3()
	{
		primaryTable = new Hashtable();
		secondaryTable = new Hashtable();
	}
}
