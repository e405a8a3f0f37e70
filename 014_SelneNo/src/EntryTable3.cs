/// <summary>
/// Holds an array of three-short entries and a short count. The two are set independently, and
/// nothing here keeps the count equal to the array length.
/// </summary>
internal sealed class EntryTable3
{
	private ThreeShortValues[] entries;
	private short entryCount;
	public ThreeShortValues[] GetEntries()
	{
		return this.entries;
	}
	public void SetEntries(ThreeShortValues[] entries)
	{
		this.entries = entries;
	}
	public short GetEntryCount()
	{
		return this.entryCount;
	}
	public void SetEntryCount(short entryCount)
	{
		this.entryCount = entryCount;
	}
}
