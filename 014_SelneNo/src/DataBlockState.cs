/// <summary>
/// Holds the numeric and byte-array fields of one data block behind plain get/set pairs, with no
/// validation and no derived values. Arrays and the entries list are kept by reference, so changing
/// a returned array also changes this object's state. Fields that were never set read as 0 or null.
/// </summary>
internal sealed class DataBlockState
{
	private uint flags;

	private uint height;

	private long offset;

	private byte[] headerBytes;

	private byte[] dataBytes;

	private uint length;

	private BufferedList<byte> entries;

	private uint checksum;

	private byte[] signature;

	private uint tag;

	public uint GetFlags()
	{
		return flags;
	}

	public void SetFlags(uint value)
	{
		flags = value;
	}

	public uint GetHeight()
	{
		return height;
	}

	public void SetHeight(uint value)
	{
		height = value;
	}

	public long GetOffset()
	{
		return offset;
	}

	public void SetOffset(long value)
	{
		offset = value;
	}

	public byte[] GetHeaderBytes()
	{
		return headerBytes;
	}

	public void SetHeaderBytes(byte[] value)
	{
		headerBytes = value;
	}

	public byte[] GetDataBytes()
	{
		return dataBytes;
	}

	public void SetDataBytes(byte[] value)
	{
		dataBytes = value;
	}

	public uint GetLength()
	{
		return length;
	}

	public void SetLength(uint value)
	{
		length = value;
	}

	public BufferedList<byte> GetEntries()
	{
		return entries;
	}

	public void SetEntries(BufferedList<byte> value)
	{
		entries = value;
	}

	public uint GetChecksum()
	{
		return checksum;
	}

	public void SetChecksum(uint value)
	{
		checksum = value;
	}

	public byte[] GetSignature()
	{
		return signature;
	}

	public void SetSignature(byte[] value)
	{
		signature = value;
	}

	public uint GetTag()
	{
		return tag;
	}

	public void SetTag(uint value)
	{
		tag = value;
	}
}
