/// <summary>
/// Keeps a key for kxb together with a bit count. When omitted, bits is length × 8, or 1024 once
/// length exceeds 128; for example, 16 bytes give 128.
/// </summary>
internal sealed class Xxb : kxb
{
	private readonly int bits;

	public Xxb(byte[] key)
		: this(key, (key.Length > 128) ? 1024 : (key.Length * 8))
	{
	}

	public Xxb(byte[] key, int offset, int length)
		: this(key, offset, length, (length > 128) ? 1024 : (length * 8))
	{
	}

	public Xxb(byte[] key, int bits)
		: base(key)
	{
		this.bits = bits;
	}

	public Xxb(byte[] key, int offset, int length, int bits)
		: base(key, offset, length)
	{
		this.bits = bits;
	}

	public int b()
	{
		return bits;
	}
}
