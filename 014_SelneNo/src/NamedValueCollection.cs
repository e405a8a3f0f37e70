/*
 * A record keyed by name whose indexer returns null for an unknown name instead of throwing;
 * GetEntries exposes the live dictionary.
 */
using System.Collections.Generic;

internal sealed class NamedValueCollection : RecordBase
{
	private Dictionary<string, NamedEntryCollection> entries;

	internal NamedValueCollection(long id) : base(id)
	{
		this.entries = new Dictionary<string, NamedEntryCollection>();
	}

	public NamedEntryCollection this[string name]
	{
		get
		{
			if (this.entries.ContainsKey(name))
			{
				return this.entries[name];
			}
			return null;
		}
	}
	
	public Dictionary<string, NamedEntryCollection> GetEntries()
	{
		return this.entries;
	}
}
