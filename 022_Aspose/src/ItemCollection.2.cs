/// <summary>
/// Exposes a list of EntryItem values through a count, an indexer and an array copy, with a getter
/// for an owning ColorIndexTable; its channel name comes from the string table.
/// </summary>
internal sealed class ItemCollection : ChannelTypeBase
{
	internal ItemCollection(long offset, int length):base(offset, length){}
	private ColorIndexTable owner;
	public ColorIndexTable GetOwner()
	{
		return this.owner;
	}
	private System.Collections.Generic.List<EntryItem> items = new System.Collections.Generic.List<EntryItem>();
	public int GetCount()
	{
		return this.items.Count;
	}
	public EntryItem this[int index]
	{
		get
		{
			return this.items[index];
		}
	}
	public EntryItem[] ToArray()
	{
		return this.items.ToArray();
	}
	internal override string GetChannelName()
	{
		return StringTable.DecodeString(2109589707);
	}
}
