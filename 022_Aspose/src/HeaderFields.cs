/// <summary>
/// Holds five header values as unsigned fields: channel count, width and bit depth as ushort, and
/// height and length as uint. Setters store values without checks, and each field reads 0 until it
/// is set.
/// </summary>
internal sealed class HeaderFields
{
	private ushort channelCount;
	private uint height;
	private ushort width;
	private ushort bitDepth;
	private uint length;

	public HeaderFields()
	{
	}

	public ushort ChannelCount()
	{
		return channelCount;
	}

	public void ChannelCount(ushort value)
	{
		channelCount = value;
	}

	public uint Height()
	{
		return height;
	}

	public void Height(uint value)
	{
		height = value;
	}

	public ushort Width()
	{
		return width;
	}

	public void Width(ushort value)
	{
		width = value;
	}

	public ushort BitDepth()
	{
		return bitDepth;
	}

	public void BitDepth(ushort value)
	{
		bitDepth = value;
	}

	public uint Length()
	{
		return length;
	}

	public void Length(uint value)
	{
		length = value;
	}
}
