/*
 * Layout whose codec is an ElevenBitPacker built over this layout, and whose primary and secondary
 * lengths are both the maximum index plus the packed byte length.
 */
#pragma warning disable 1591

internal class BorderedLayoutBase : BlockLayoutInfo
{
    private protected BorderedLayoutBase(int cSpid, int idcl, int csp, int cdg, int cdgSaved) : base(cSpid, idcl, csp, cdg, cdgSaved)
    {
    }

    /// <summary>
    /// Creates the codec used for this layout.
    /// </summary>
    internal override BitRotator CreateCodec()
    {
        return new ElevenBitPacker(this);
    }

    internal override int GetPrimaryLength()
    {
        return GetMaxIndex() + GetPackedByteLength();
    }

    internal override int GetSecondaryLength()
    {
        return GetMaxIndex() + GetPackedByteLength();
    }

    internal int GetByteSpan()
    {
        // Bits of the table size turned into bytes, minus two: a table size of 64 gives 64 / 8 - 2
        // = 6.
        return GetTableSize() / 8 - 2;
    }
}
