/// <summary>
/// Fills extra dimension-style fields in stream order. Segment 3 reads two doubles, a short and a
/// color index, segment 5 reads one short, and segment 7 reads one bit.
/// </summary>
internal class DimensionStyleData2 : DimensionStyleWriter2
{
    protected override void ReadSegment3()
    {
        this.GetDimensionStyle().Dimfxl = this.ReadDoubleField();
        this.GetDimensionStyle().Dimjogang = this.ReadDoubleField();
        this.GetDimensionStyle().Dimtfill = this.ReadShort();
        this.GetDimensionStyle().Dimtfillclr = this.ReadColorIndex();
    }

    protected override void ReadSegment5()
    {
        this.GetDimensionStyle().Dimarcsym = this.ReadShort();
    }

    protected override void ReadSegment7()
    {
        this.GetDimensionStyle().Dimfxlon = this.ReadBit();
    }
}
