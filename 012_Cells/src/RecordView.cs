/*
 * Read-through view over the EntryStore reached from a ServiceHost, with the entry count fixed at
 * construction. An index outside 0..count-1 returns one shared placeholder instead of throwing.
 * Add and Remove do nothing, and Update and RemoveAt forward only in-range requests.
 */
using System.Runtime.CompilerServices;

internal sealed class RecordView : IAttributeTable
{
	private readonly EntryStore store;

	private readonly int count;

	/// <summary>
	/// One instance for every miss: index -1 marks it as outside the store, and WithKey overwrites
	/// its key, so a later call changes what earlier callers hold.
	/// </summary>
	private StoredEntry missingEntry;

	internal RecordView(ServiceHost serviceHost)
	{
		store = (EntryStore)serviceHost.abqm.boxt().wko;
		// Captured once, so later changes to the store size, even through RemoveAt here, are not
		// reflected.
		count = store.Size();
		missingEntry = new StoredEntry(string.Empty, 1);
		missingEntry.bdxe = -1;
	}

	public IAttributeTable Invalidate()
	{
		throw new DataTypeException(LoadErrorKind.InvalidData, StringTable.buhs(-1669803102));
	}

	public StoredEntry GetEntry(int index)
	{
		if (index >= 0 && index < count)
		{
			return store.GetEntry(index);
		}
		return missingEntry;
	}

	public string GetName(int index)
	{
		if (index >= 0 && index < count)
		{
			return store.GetName(index);
		}
		return missingEntry.bdxc;
	}

	public StoredEntry FindEntry(string key)
	{
		StoredEntry entry = store.FindEntry(key);
		if (entry != null)
		{
			return entry;
		}
		return null;
	}

	public StoredEntry GetEntryByKey(StoredEntry entry)
	{
		return WithKey(entry.bdxc);
	}

	public void Add(StoredEntry entry)
	{
	}

	public void Remove(StoredEntry entry)
	{
	}

	public StoredEntry WithKey(string key)
	{
		missingEntry.bdxc = key;
		return missingEntry;
	}

	[SpecialName]
	public int Count()
	{
		return count;
	}

	[SpecialName]
	public uint Revision()
	{
		return store.Revision();
	}

	[SpecialName]
	public int Size()
	{
		return count;
	}

	[SpecialName]
	public bool IsReadOnly()
	{
		return false;
	}

	public void Update(StoredEntry entry)
	{
		// Entries carrying -1, such as the placeholder, are ignored.
		if (entry.bdxe > -1 && entry.bdxe < count)
		{
			store.Update(entry);
		}
	}

	public void RemoveAt(int index)
	{
		if (index > -1 && index < count)
		{
			store.RemoveAt(index);
		}
	}
}
