/*
 * Holds a name and two PrefixedValue blocks on top of a WmfObjectBase built from bounds. The
 * constructor and both block setters reject null blocks, while the name may stay null.
 * GetMinPayloadSize adds the base GetSize, the name's Unicode string size and both block sizes.
 */
using System;
using SelneNo;

/// <summary>
/// Represents a named record holding two data blocks.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class NamedDataRecord : WmfObjectBase
{
    [Serialized]
    private PrefixedValue firstBlock;
    [Serialized]
    private PrefixedValue secondBlock;
    [Serialized]
    private string name;

    /// <summary>
    /// Leaves both blocks null, so they must be set before GetMinPayloadSize or ReadPayload is
    /// called.
    /// </summary>
    [DefaultConstructor]
    private protected NamedDataRecord()
    {
    }

    public NamedDataRecord(PrefixedValue bounds, PrefixedValue firstBlock, PrefixedValue secondBlock)
        : base(bounds)
    {
        if (firstBlock == null)
            throw new ArgumentNullException(StringTable.GetString(1522729203));
        if (secondBlock == null)
            throw new ArgumentNullException(StringTable.GetString(1522729188));

        this.firstBlock = firstBlock;
        this.secondBlock = secondBlock;
    }

    /// <summary>
    /// Gets resource type.
    /// </summary>
    public override int GetPayloadSize()
    {
        // ReadPayload writes this same constant as the record's leading big-endian Int32.
        return 1886547824;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public PrefixedValue GetFirstBlock()
    {
        return firstBlock;
    }

    public void SetFirstBlock(PrefixedValue value)
    {
        if (value == null)
            throw new ArgumentNullException(StringTable.GetString(1522729193));

        this.firstBlock = value;
    }

    public PrefixedValue GetSecondBlock()
    {
        return secondBlock;
    }

    public void SetSecondBlock(PrefixedValue value)
    {
        if (value == null)
            throw new ArgumentNullException(StringTable.GetString(1522729170));

        this.secondBlock = value;
    }

    /// <summary>
    /// Gets resource length.
    /// </summary>
    public override int GetMinPayloadSize()
    {
        return GetSize() + PsdStrings.GetUnicodeStringSize(GetName()) + this.firstBlock.GetSize() + this.secondBlock.GetSize();
    }

    /// <summary>
    /// Saves chunk data to the stream.
    /// </summary>
    protected override void ReadPayload(StreamContainer stream)
    {
        // Writes to the stream in this order: the constant, the name as a Unicode string, the
        // first block, then the second block.
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(1886547824));
        PsdStrings.WriteUnicodeString(stream, GetName());
        firstBlock.WriteTo(stream);
        secondBlock.WriteTo(stream);
    }
}
