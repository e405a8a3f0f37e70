/// <summary>
/// Holds three integers and serializes them into a 13-byte big-endian block.
/// </summary>
internal sealed class Header2 : ChunkData
{
	private int major;

	private int minor;

	private int flag;

	public Header2()
	{
	}

	public int GetMajor()
	{
		return major;
	}

	public void SetMajor(int value)
	{
		major = value;
	}

	public int GetMinor()
	{
		return minor;
	}

	public void SetMinor(int value)
	{
		minor = value;
	}

	public int GetFlag()
	{
		return flag;
	}

	public void SetFlag(int value)
	{
		flag = value;
	}

	/// <summary>
	/// The layout is a fixed four-byte tag at offset 0, major at 4, minor at 8, and only the low
	/// byte of flag at 12, so a flag of 300 is stored as 44.
	/// </summary>
	protected override byte[] ToBytes()
	{
		byte[] bytes = new byte[13];
		BigEndianConverter.PutBytes(1883789683u, bytes, 0);
		BigEndianConverter.PutBytes((uint)major, bytes, 4);
		BigEndianConverter.PutBytes((uint)minor, bytes, 8);
		bytes[12] = (byte)flag;
		return bytes;
	}
}
