/// <summary>
/// Stores five values behind get/set pairs: a SampleFormat, an agd, flags, a key byte array and a
/// seed. Each pair assigns and returns its value unchanged, and SetKey keeps the caller's array
/// rather than a copy.
/// </summary>
internal sealed class CodecState3
{
	private SampleFormat codec;

	private agd options;

	private uint flags;

	private byte[] key;

	private uint seed;

	public CodecState3()
		: base()
	{
	}

	public SampleFormat GetCodec()
	{
		return codec;
	}

	public void SetCodec(SampleFormat value)
	{
		codec = value;
	}

	public agd GetOptions()
	{
		return options;
	}

	public void SetOptions(agd value)
	{
		options = value;
	}

	public uint GetFlags()
	{
		return flags;
	}

	public void SetFlags(uint value)
	{
		flags = value;
	}

	public byte[] GetKey()
	{
		return key;
	}

	public void SetKey(byte[] value)
	{
		key = value;
	}

	public uint GetSeed()
	{
		return seed;
	}

	public void SetSeed(uint value)
	{
		seed = value;
	}
}
