/*
 * Holds eleven separate non-generic hash tables, each created empty per instance, so callers can
 * add entries at once without null checks and no two instances share a table.
 */
using System.Collections;

internal sealed class LookupTables
{
	internal Hashtable LookupTable01 = new Hashtable();

	internal Hashtable LookupTable02 = new Hashtable();

	internal Hashtable LookupTable03 = new Hashtable();

	internal Hashtable LookupTable04 = new Hashtable();

	internal Hashtable LookupTable05 = new Hashtable();

	internal Hashtable LookupTable06 = new Hashtable();

	internal Hashtable LookupTable07 = new Hashtable();

	internal Hashtable LookupTable08 = new Hashtable();

	internal Hashtable LookupTable09 = new Hashtable();

	internal Hashtable LookupTable10 = new Hashtable();

	internal Hashtable LookupTable11 = new Hashtable();

	public LookupTables()
	{
	}
}
