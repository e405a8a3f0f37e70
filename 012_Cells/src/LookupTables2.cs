/*
 * Pairs two Hashtables, ForwardMap and ReverseMap, both of which start empty.
 */
using System.Collections;

internal sealed class LookupTables2
{
	internal Hashtable ForwardMap;
	internal Hashtable ReverseMap;

	internal LookupTables2()
	{
		this.ForwardMap = new Hashtable();
		this.ReverseMap = new Hashtable();
	}
}
