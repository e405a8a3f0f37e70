/*
 * Holds the FileReferenceSet passed to the constructor, with a label, an active flag and three
 * collections; Items and Lookup start empty, and SortedEntries starts null.
 */
using System.Collections;

internal sealed class CacheRecord
{
	[Tracked]
	internal FileReferenceSet Source;

	internal string Label;

	internal bool IsActive;

	internal SortedList SortedEntries;

	internal ArrayList Items = new ArrayList();

	internal Hashtable Lookup = new Hashtable();

	internal CacheRecord(FileReferenceSet source)
	{
		Source = source;
	}
}
