/// <summary>
/// Reads a 16-bit count followed by that many normalized 16-bit values, reports flag 2 and partial,
/// and rejects any source other than BoxType3.Lut16 by throwing InvalidBoxException on reset.
/// </summary>
internal sealed class GlyphWidthTable : TransformRecord
{
    protected override ushort ReadCount(BigEndianReader3 reader)
    {
        return reader.ReadUInt16();
    }

    protected override float[] ReadFloats(BigEndianReader3 reader, ushort count)
    {
        return reader.ReadNormalizedUInt16(count);
    }

    protected override void ResetState()
    {
        if (this.source != BoxType3.Lut16)
        {
            throw new InvalidBoxException();
        }
    }

    protected override byte GetFlag()
    {
        return 2;
    }

    public override bool IsPartial()
    {
        return true;
    }
}
