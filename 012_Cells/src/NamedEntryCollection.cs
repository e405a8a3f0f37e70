/*
 * Holds MetadataEntry objects in a CollectionBase list. FindByName returns the first entry whose
 * bvaz() matches exactly (ordinal, case-sensitive) or null. AddEntry stores its three strings in
 * bvav, bvaw and bvax.
 */
using System.Collections;
using System.Diagnostics;

internal sealed class NamedEntryCollection : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public MetadataEntry this[int index]
	{
		get
		{
			return (MetadataEntry)this.InnerList[index];
		}
	}

	public MetadataEntry FindByName(string name)
	{
		foreach (MetadataEntry entry in this)
		{
			if (entry.bvaz() == name)
			{
				return entry;
			}
		}
		return null;
	}

	internal void AddEntry(string first, string second, string third)
	{
		MetadataEntry entry = new MetadataEntry();
		entry.bvax = third;
		entry.bvav = first;
		entry.bvaw = second;
		this.InnerList.Add(entry);
	}
}
