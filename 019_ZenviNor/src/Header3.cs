/// <summary>
/// Holds three unsigned header words and an entry array in plain fields. The setters store values
/// unchecked, and the array is passed in and out by reference, not copied.
/// </summary>
internal sealed class Header3
{
	private uint version;
	private uint flags;
	private uint size;
	private DecodeCounters[] entries;
	public uint GetSize()
	{
		return size;
	}
	public void SetSize(uint value)
	{
		size = value;
	}
	public uint GetVersion()
	{
		return version;
	}
	public void SetVersion(uint value)
	{
		version = value;
	}
	public uint GetFlags()
	{
		return flags;
	}
	public void SetFlags(uint value)
	{
		flags = value;
	}
	public DecodeCounters[] GetEntries()
	{
		return entries;
	}
	public void SetEntries(DecodeCounters[] value)
	{
		entries = value;
	}
}
