/// <summary>
/// Pairs a HeaderBlock made from a version with byte content that is empty unless a signature is
/// supplied. FromObject passes null through as null, returns an existing CompressedStream unchanged
/// and otherwise builds one from amml's result. Compress collects at most two parts, adding the
/// header only when ewhj(256) is false and the content only when cqyx() is nonzero, and wraps them
/// in a ValueCollection2.
/// </summary>
internal sealed class CompressedStream : NodeBase2
{
    private readonly HeaderBlock header;
    private readonly ByteSource2 content;

    public CompressedStream(int version)
    {
        header = new HeaderBlock(version);
        content = defaultBytes;
    }

    public CompressedStream(int version, byte[] signature)
    {
        header = new HeaderBlock(version);
        content = ByteSequence.FromBytes(signature);
    }

    public static readonly HeaderBlock defaultBits = new HeaderBlock(256);
    public static readonly ByteSource2 defaultBytes = ByteSequence.Empty;

    public static CompressedStream FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }
        if (obj is CompressedStream o)
        {
            return o;
        }
        return new CompressedStream(ArgumentList.amml(obj));
    }

	public static CompressedStream FromStream(SourceStream obj, bool explicitly)
	{
		return new CompressedStream(ArgumentList.amml(obj, explicitly));
	}

	public static CompressedStream FromReader(SourceStream d, bool e)
	{
		return new CompressedStream(ArgumentList.ammm(d, e));
	}

	public int Count()
	{
		return this.header.ewhn();
	}

    public byte[] ToBytes()
    {
        return ByteArrayHelper.achy(this.content.cqyw());
    }

    public override AsnObject Compress()
    {
        var tblList = new ItemList5(2);

        if (!header.ewhj(256))
            tblList.eivr((NodeBase2)header);

        if (content.cqyx() != 0)
            tblList.eivr((NodeBase2)content);

        return new ValueCollection2(tblList);
    }
}
