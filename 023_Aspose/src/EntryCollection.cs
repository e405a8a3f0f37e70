/*
 * Holds an ordered, index-based list of RecordItem values, nothing more.
 */
using System.Collections.ObjectModel;

internal sealed class EntryCollection : Collection<RecordItem>
{
	public EntryCollection()
	{
	}
}
