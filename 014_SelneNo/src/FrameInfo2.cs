/// <summary>
/// Serializable frame record with four values: flags, length and offset as unsigned integers and a
/// signed version. Each is read and written only through a Get/Set pair with no checks, and the
/// default constructor leaves all four at zero.
/// </summary>
[Configuration(FormatKind.Serialized)]
internal sealed class FrameInfo2
{
	[Serialized]
	private uint flags;

	[Serialized]
	private uint length;

	[Serialized]
	private uint offset;

	[Serialized]
	private int version;

	[DefaultConstructor]
	public FrameInfo2()
	{
	}

	public uint GetFlags()
	{
		return this.flags;
	}

	public void SetFlags(uint value)
	{
		this.flags = value;
	}

	public uint GetLength()
	{
		return this.length;
	}

	public void SetLength(uint value)
	{
		this.length = value;
	}

	public uint GetOffset()
	{
		return this.offset;
	}

	public void SetOffset(uint value)
	{
		this.offset = value;
	}

	public int GetVersion()
	{
		return this.version;
	}

	public void SetVersion(int value)
	{
		this.version = value;
	}
}
