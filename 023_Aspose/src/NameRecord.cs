/// <summary>
/// Holds a platform and encoding id pair plus its owning CmapHeader, with virtual no-op Visit hooks
/// and a ResolveGlyph that returns 0 unless overridden. The pair (3, 4) is the only special case:
/// IsStandardEncoding is false just for it, and EncodeChar converts the character's UTF-16 bytes
/// into a named code page. Any other pair returns the code's two short bytes in BitConverter byte
/// order.
/// </summary>
internal class NameRecord
{
	private ushort platformId;

	private ushort encodingId;

	private CmapHeader owner;

	public NameRecord(CmapHeader owner)
	{
		this.owner = owner;
	}

	public NameRecord(ushort platformId, ushort encodingId, CmapHeader owner) : this(owner)
	{
		this.platformId = platformId;
		this.encodingId = encodingId;
	}

	internal CmapHeader GetOwner()
	{
		return this.owner;
	}

	public ushort GetPlatformId()
	{
		return this.platformId;
	}

	public void SetPlatformId(ushort value)
	{
		this.platformId = value;
	}

	public ushort GetEncodingId()
	{
		return this.encodingId;
	}

	public void SetEncodingId(ushort value)
	{
		this.encodingId = value;
	}

	internal virtual void Visit(BigEndianReader reader)
	{
	}

	internal virtual void Visit(BigEndianWriter writer)
	{
	}

	internal virtual void Visit(ushort first, ushort second)
	{
	}

	internal virtual GlyphIndexResult Visit(CodeMapper mapper)
	{
		return null;
	}

	internal bool IsStandardEncoding()
	{
		return this.platformId != 3 || this.encodingId != 4;
	}

	internal byte[] EncodeChar(int code)
	{
		if (this.platformId == 3 && this.encodingId == 4)
		{
			System.Text.Encoding encoding = CodePageProvider.d(ResourceCache.Lookup(596700394));
			byte[] bytes = System.Text.Encoding.Unicode.GetBytes(new char[]
			{
				(char)code
			});
			return System.Text.Encoding.Convert(System.Text.Encoding.Unicode, encoding, bytes);
		}
		return System.BitConverter.GetBytes((short)code);
	}

	public virtual int ResolveGlyph(int code)
	{
		return 0;
	}
}
