internal sealed partial class FontData : NodeBase2
{
    /// <summary>
    /// Bytes wrapped by ByteSequence.FromBytes; GetBytes returns them through cqyw().
    /// </summary>
    private readonly ByteSource2 data;

    private readonly HeaderBlock widthHeader;

    /// <summary>
    /// Null when constructed without a height tag; GetHeightValue then returns null, and Serialize
    /// passes it to eivt rather than eivr.
    /// </summary>
    private readonly HeaderBlock heightHeader;

    private readonly CertificateChain format;

    public FontData(byte[] bytes, int widthTag) : this(bytes, widthTag, (CertificateChain)null) { }

    /// <summary>
    /// A null custom format falls back to the shared DefaultFormat.
    /// </summary>
    public FontData(byte[] bytes, int widthTag, CertificateChain customFormat) { data = ByteSequence.FromBytes(bytes); widthHeader = new HeaderBlock(widthTag); heightHeader = null; format = customFormat ?? DefaultFormat; }

    public FontData(byte[] bytes, int widthTag, int heightTag) : this(bytes, widthTag, heightTag, (CertificateChain)null) { }

    public FontData(byte[] bytes, int widthTag, int heightTag, CertificateChain customFormat) { data = ByteSequence.FromBytes(bytes); widthHeader = new HeaderBlock(widthTag); heightHeader = new HeaderBlock(heightTag); format = customFormat ?? DefaultFormat; }

    public static readonly CertificateChain DefaultFormat = new CertificateChain(Algorithms.aggb, (NodeBase2)EmptyBufferFactory.Instance);

    /// <summary>
    /// Null stays null, and an existing FontData comes back as the same instance; any other object
    /// is converted with ArgumentList.amml and wrapped in a new FontData.
    /// </summary>
    public static FontData FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }
        FontData result = obj as FontData;
        if (result != null)
        {
            return result;
        }
        return new FontData(ArgumentList.amml(obj));
    }

    public static FontData FromSource(SourceStream obj, bool isExplicit) { return new FontData(ArgumentList.amml(obj, isExplicit)); }

    public static FontData FromStream(SourceStream obj, bool explicitly) { return new FontData(ArgumentList.ammm(obj, explicitly)); }

    public byte[] GetBytes()
    {
        return data.cqyw();
    }

    public BigNumber GetWidthValue()
    {
        return widthHeader.ewhl();
    }

    public HeaderBlock GetWidthObject()
    {
        return widthHeader;
    }

    public BigNumber GetHeightValue()
    {
        return heightHeader?.ewhl();
    }

    public HeaderBlock GetHeightObject()
    {
        return heightHeader;
    }

    /// <summary>
    /// Uses CertificateChain.Equals, so a separately built chain that equals DefaultFormat also
    /// counts as the default.
    /// </summary>
    public bool UsesDefaultFormat()
    {
        return DefaultFormat.Equals(format);
    }

    public CertificateChain GetFormat()
    {
        return format;
    }

    public ByteSource2 GetDataBlock()
    {
        return data;
    }

    public override AsnObject Serialize()
    {
        // Capacity 4 covers the most entries this method adds: data, width, height and a
        // non-default format. A default format is not written at all.
        ItemList5 items = new ItemList5(4);
        items.eivr((NodeBase2)data, (NodeBase2)widthHeader);
        items.eivt((NodeBase2)heightHeader);
        if (!UsesDefaultFormat())
        {
            items.eivr((NodeBase2)format);
        }
        return new ValueCollection2(items);
    }
}
