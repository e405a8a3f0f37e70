/// <summary>
/// Reads a lookup table block with 16-bit entries.
/// </summary>
internal sealed class HeaderReader : ColorMatrixBlock
{

    public HeaderReader()
    {
    }

    /// <summary>
    /// The table size is one 16-bit unsigned value from the big-endian reader.
    /// </summary>
    protected override ushort ReadTableSize(BigEndianReader2 reader)
    {
        return reader.ReadUInt16();
    }

    /// <summary>
    /// Exactly count entries are read through the reader's 16-bit normalized read.
    /// </summary>
    protected override float[] ReadFloats(BigEndianReader2 reader, ushort count)
    {
        return reader.ReadNormalizedUInt16(count);
    }

    protected override void Reset()
    {
        // Only a Source of HeaderMagic.Mft2 is accepted; any other source throws
        // RecordParseException.
        if (Source != HeaderMagic.Mft2)
        {
            throw new RecordParseException();
        }
    }

    /// <summary>
    /// The layer count is fixed at two.
    /// </summary>
    protected override byte GetLayerCount()
    {
        return 2;
    }

    public override bool HasExtraData()
    {
        return true;
    }

}
