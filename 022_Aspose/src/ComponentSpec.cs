/// <summary>
/// Holds a directory, a data source, an offset, a byte array and a length behind paired getter and
/// setter methods. No value is checked or linked to another, so unset fields stay null or zero.
/// </summary>
internal sealed class ComponentSpec
{
	private SampleFormat2 directory;

	private DataSource source;

	private uint offset;

	private byte[] data;

	private uint length;

	public ComponentSpec()
	{
	}

	public SampleFormat2 Directory()
	{
		return directory;
	}

	public void Directory(SampleFormat2 value)
	{
		directory = value;
	}

	public DataSource Source()
	{
		return source;
	}

	public void Source(DataSource value)
	{
		source = value;
	}

	public uint Offset()
	{
		return offset;
	}

	public void Offset(uint value)
	{
		offset = value;
	}

	public byte[] Data()
	{
		return data;
	}

	public void Data(byte[] value)
	{
		data = value;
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
