/// <summary>
/// Holds an offset, a length, a validity flag and two TiffLoadState arrays, each read and written
/// through a getter and setter pair of the same name. No method checks or links the values, so
/// callers keep them consistent.
/// </summary>
internal sealed class MetadataBlock
{
	private uint offset;

	private uint length;

	private TiffLoadState[] entries;

	private TiffLoadState[] backupEntries;

	private bool isValid;

	public MetadataBlock()
	{
	}

	public uint Offset()
	{
		return offset;
	}

	public void Offset(uint value)
	{
		offset = value;
	}

	public uint Length()
	{
		return length;
	}

	public void Length(uint value)
	{
		length = value;
	}

	public TiffLoadState[] Entries()
	{
		return entries;
	}

	public void Entries(TiffLoadState[] value)
	{
		entries = value;
	}

	public TiffLoadState[] BackupEntries()
	{
		return backupEntries;
	}

	public void BackupEntries(TiffLoadState[] value)
	{
		backupEntries = value;
	}

	public bool IsValid()
	{
		return isValid;
	}

	public void IsValid(bool value)
	{
		isValid = value;
	}
}
