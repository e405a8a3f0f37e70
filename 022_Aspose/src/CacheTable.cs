/*
 * Holds a private non-generic Hashtable that each instance creates empty.
 */
using System.Collections;

internal sealed class CacheTable
{
	private readonly Hashtable entries = new Hashtable();
}
