using ZenviNor;

[StringValue]
internal sealed class PsdResourceBlock : ContainerSegment
{
    /// <summary>
    /// Defines the nestedData
    /// </summary>
    private CadName nestedData;

    /// <summary>
    /// Defines the name
    /// </summary>
    private string name;

    /// <summary>
    /// Defines the children
    /// </summary>
    private ContainerSegment[] children;

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdResourceBlock"/> class.
    /// </summary>
    /// <param name="resourceId">The <see cref="CadName"/></param>
    /// <param name="nestedData">The <see cref="CadName"/></param>
    /// <param name="name">The <see cref="string"/></param>
    /// <param name="children">The <see cref="ContainerSegment[]"/></param>
    public PsdResourceBlock(CadName resourceId, CadName nestedData, string name, ContainerSegment[] children)
        : base(resourceId)
    {
        // A null nested value is rejected here and in its setter, so the write path can call it
        // without a null check.
        if (nestedData == null)
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923783454));
        this.nestedData = nestedData;
        // Name and children may be null; the record count and the write step each handle a null
        // children array on their own.
        this.name = name;
        this.children = children;
    }

    /// <summary>
    /// Gets the payload size
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetPayloadSize()
    {
        // Returns a fixed number rather than a measured one; the same constant is the first value
        // WriteData writes.
        return 1331849827;
    }

    /// <summary>
    /// Gets the record count
    /// </summary>
    public override int GetRecordCount()
    {
        // Adds up the bytes this block takes: header, a 4-byte length before the Unicode name, the
        // nested value, a 4-byte child count, then each child's own total. A null children array
        // adds only the 4-byte count, which matches the zero that WriteData writes.
        int iSize = 0;
        iSize += GetHeader().GetSize();
        // Throws if the name is null, depending on how the helper measures it.
        iSize += 4 + PsdStreamHelper.MeasureUnicodeString(GetName());
        iSize += GetNestedData().GetSize();
        iSize += 4; // count
        if (children != null)
        {
            foreach (var child in children)
            {
                iSize += child.GetRecordCount();
            }
        }

        return iSize;
    }

    /// <summary>
    /// Gets or sets the Name
    /// </summary>
    public string GetName()
    {
        return this.name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    /// <summary>
    /// Gets or sets the NestedData
    /// </summary>
    public CadName GetNestedData()
    {
        return this.nestedData;
    }

    public void SetNestedData(CadName value)
    {
        if (value == null)
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923783433));
        this.nestedData = value;
    }

    /// <summary>
    /// Gets or sets the Children
    /// </summary>
    public ContainerSegment[] GetChildren()
    {
        return this.children;
    }

    public void SetChildren(ContainerSegment[] value)
    {
        children = value;
    }

    /// <summary>
    /// Gets the Size
    /// </summary>
    public override int GetSize()
    {
        // Throws NullReferenceException when the name is null.
        return this.name.Length;
    }

    /// <summary>
    /// Writes the block
    /// </summary>
    /// <param name="stream">The <see cref="StreamContainer"/></param>
    protected override void WriteData(StreamContainer stream)
    {
        // Output order is the fixed constant, the length-prefixed name, the nested value, then the
        // child count and the children. Readers depend on this order.
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(1331849827));
        PsdStreamHelper.WriteLengthPrefixedUnicode(stream, GetName());
        this.nestedData.WriteTo(stream);
        if (children != null)
        {
            // The count is written before the children so a reader knows how many to expect. A
            // null array writes a count of zero.
            stream.Write(BigEndianConverter.Int32ToBigEndianBytes(children.Length));
            foreach (var item in children)
            {
                item.Load(stream);
            }
        }
        else
            stream.Write(BigEndianConverter.Int32ToBigEndianBytes(0));
    }
}
