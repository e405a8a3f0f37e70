/// <summary>
/// Fills the current dimension style object from a sequential field reader, with one overridden
/// segment per group of settings. The reads in each method must follow the stored layout exactly,
/// because each read consumes the next field. Single bits become shorts of 0 or 1. The colour block
/// is read midway through segment six by a separate virtual method. The tail resolves four object
/// references to handle strings, after the base tail has been read.
/// </summary>
internal class DimensionStyleWriter2 : DimensionStyleRecord
{
    /// <summary>
    /// Reads two text fields and then nine doubles in this fixed order. Swapping any two lines
    /// would shift every later value into the wrong property.
    /// </summary>
    protected override void __nd5a5e03b52c0091d9dfed8bc()
    {
        GetDimensionStyle().Dimpost = ReadText();
        GetDimensionStyle().Dimapost = ReadText();
        GetDimensionStyle().Dimscale = ReadDoubleField();
        GetDimensionStyle().Dimasz = ReadDoubleField();
        GetDimensionStyle().Dimexo = ReadDoubleField();
        GetDimensionStyle().Dimdli = ReadDoubleField();
        GetDimensionStyle().Dimexe = ReadDoubleField();
        GetDimensionStyle().Dimrnd = ReadDoubleField();
        GetDimensionStyle().Dimdle = ReadDoubleField();
        GetDimensionStyle().Dimtp = ReadDoubleField();
        GetDimensionStyle().Dimtm = ReadDoubleField();
    }

    protected override void ReadSegment4()
    {
        // Each flag is one bit mapped to 1 or 0. Dimtih and Dimtoh are nullable, but this path
        // always gives them a value, never null.
        GetDimensionStyle().Dimtol = (short)(ReadBit() ? 1 : 0);
        GetDimensionStyle().Dimlim = (short)(ReadBit() ? 1 : 0);
        GetDimensionStyle().Dimtih = (short?)(ReadBit() ? 1 : 0);
        GetDimensionStyle().Dimtoh = (short?)(ReadBit() ? 1 : 0);
        GetDimensionStyle().Dimse1 = (short)(ReadBit() ? 1 : 0);
        GetDimensionStyle().Dimse2 = (short)(ReadBit() ? 1 : 0);
        // The three shorts come straight after the six bits.
        GetDimensionStyle().Dimtad = ReadShort();
        GetDimensionStyle().Dimzin = ReadShort();
        GetDimensionStyle().Dimazin = ReadShort();
    }

    protected override void ReadSegment6()
    {
        GetDimensionStyle().Dimtxt = ReadDoubleField();
        GetDimensionStyle().Dimcen = ReadDoubleField();
        GetDimensionStyle().Dimtsz = ReadDoubleField();
        GetDimensionStyle().Dimaltf = ReadDoubleField();
        GetDimensionStyle().Dimlfac = ReadDoubleField();
        GetDimensionStyle().Dimtvp = ReadDoubleField();
        GetDimensionStyle().Dimtfac = ReadDoubleField();
        GetDimensionStyle().Dimgap = ReadDoubleField();
        GetDimensionStyle().Dimaltrnd = ReadDoubleField();
        // Bits and shorts alternate here, so each read must keep its place in the sequence.
        GetDimensionStyle().Dimalt = (short)(ReadBit() ? 1 : 0);
        GetDimensionStyle().Dimaltd = ReadShort();
        GetDimensionStyle().Dimtofl = (short)(ReadBit() ? 1 : 0);
        GetDimensionStyle().Dimsah = (short)(ReadBit() ? 1 : 0);
        GetDimensionStyle().Dimtix = (short)(ReadBit() ? 1 : 0);
        GetDimensionStyle().Dimsoxd = (short)(ReadBit() ? 1 : 0);
        // The colour block is a virtual call, so an override replaces only this part of the
        // sequence. Any override must still consume exactly the fields stored at this point.
        WriteDimensionColors();
        GetDimensionStyle().Dimdec = ReadShort();
        GetDimensionStyle().Dimtdec = ReadShort();
        GetDimensionStyle().Dimaltu = ReadShort();
        GetDimensionStyle().Dimalttd = ReadShort();
        GetDimensionStyle().Dimaunit = ReadShort();
        GetDimensionStyle().Dimfrac = ReadShort();
        GetDimensionStyle().Dimlunit = ReadShort();
        GetDimensionStyle().Dimdsep = ReadShort();
        GetDimensionStyle().Dimtmove = ReadShort();
        GetDimensionStyle().Dimjust = ReadShort();
        // Two more bits sit between the shorts.
        GetDimensionStyle().Dimsd1 = (short)(ReadBit() ? 1 : 0);
        GetDimensionStyle().Dimsd2 = (short)(ReadBit() ? 1 : 0);
        GetDimensionStyle().Dimtolj = ReadShort();
        GetDimensionStyle().Dimtzin = ReadShort();
        GetDimensionStyle().Dimaltz = ReadShort();
        GetDimensionStyle().Dimalttz = ReadShort();
        GetDimensionStyle().Dimupt = (short)(ReadBit() ? 1 : 0);
        GetDimensionStyle().Dimatfit = ReadShort();
    }

    protected override void ReadSegment9()
    {
        GetDimensionStyle().Dimlwd = ReadShort();
        GetDimensionStyle().Dimlwe = ReadShort();
    }

    protected virtual void WriteDimensionColors()
    {
        // Three colour indices are read, then Dimadec. Dimadec is a short read here, before Dimdec
        // and the other shorts in segment six.
        GetDimensionStyle().Dimclrd = ReadColorIndex();
        GetDimensionStyle().Dimclre = ReadColorIndex();
        GetDimensionStyle().Dimclrt = ReadColorIndex();
        GetDimensionStyle().Dimadec = ReadShort();
    }

    protected override void ReadTail()
    {
        // The base tail is read first, and the four references follow it in stored order.
        base.ReadTail();
        // Each reference is resolved through ComputeRelativeHandle and formatted with the same
        // format string as the other three.
        GetDimensionStyle().Dimldrblk = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        GetDimensionStyle().DimblkHandle = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        GetDimensionStyle().Dimblk1Handle = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        GetDimensionStyle().Dimblk2Handle = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
    }
}
