/// <summary>
/// Abstract base holding a name and a lazily created EntryList2, with derived types deciding
/// readiness; CopyFrom copies the name and adds each source entry to a fresh list, or sets the list
/// to null when the source has none.
/// </summary>
internal abstract class CopyableItem
{
	internal string Name;

	private EntryList2 items;

	internal abstract bool IsReady();

	internal EntryList2 GetItems()
	{
		return this.items;
	}

	public EntryList2 GetOrCreateItems()
	{
		if (this.items == null)
		{
			this.items = new EntryList2();
		}
		return this.items;
	}

	internal virtual void CopyFrom(CopyableItem source)
	{
		this.Name = source.Name;
		if (source.items != null)
		{
			this.items = new EntryList2();
			foreach (PercentValue entry in source.items)
			{
				this.items.Add(entry);
			}
		}
		else
		{
			this.items = null;
		}
	}
}
