/*
 * Reads and writes a shape entity's header. OnReadHeader turns a short style index into a handle
 * through reader2, records it as a code-5 reference, then fills insertion point, extrusion and
 * thickness. ComputeHeaderFlags decides which optional fields exist, and WriteHeader writes the
 * same fields in the same order, turning the handle back into a short.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class ShapeEntityConverter : ShapeObjectModel
{
    public ShapeEntityConverter(CadShape shape, AcDbObjectType dwgObjectType, DimensionData streamReader, SegmentOffsets segmentOffsets) : base(shape, dwgObjectType, streamReader)
    {
        // reader2 translates between short style-table indices and handles in both directions.
        base.reader2 = segmentOffsets;
    }

    public override void ReadBody()
    {
        this.ReadEntityHeader();
    }

    public override void Process(BitWriter5 dwgHandleSupplier)
    {
        this.WriteEntityHeader(dwgHandleSupplier);
    }

    protected override bool OnReadHeader(byte kind, short dataFlags, double elevation, double thickness)
    {
        var style = new HandleEntry();
        style.SetCode(5);
        style.SetHandle(base.reader2.GetRemainingLength(this.ReadShortFromHandle(), SymbolTableKind.STYLE_TABLE));
        this.GetReferences().Add(style);
        // Read as a 2D point, so only X and Y come from the stream; Z is set from elevation next.
        var first = (Cad2DPoint)this.GetShape().InsertionPoint;
        this.ReadPoint2DInto(first);
        this.GetShape().InsertionPoint.Z = elevation;
        this.SetStyleIndex(this.ReadShortFromHandle());
        if ((dataFlags & 1) > 0)
        {
            this.ReadPoint3DInto(this.GetShape().ExtrusionDirection);
        }

        // Bit 2 means an explicit Z follows that replaces the elevation.
        if ((dataFlags & 2) > 0)
        {
            this.GetShape().InsertionPoint.Z = this.ReadDouble();
        }

        this.GetShape().Thickness = thickness;
        return true;
    }

    protected override void ComputeHeaderFlags(ref byte kind, ref short dataFlags, ref double? elevation, ref double? thickness)
    {
        // An all-zero extrusion leaves bit 1 clear and is not written.
        if (this.GetShape().ExtrusionDirection.X != 0 || this.GetShape().ExtrusionDirection.Y != 0 || this.GetShape().ExtrusionDirection.Z != 0)
        {
            dataFlags = (short)(dataFlags | (short)1);
        }

        // E.g. Z = 3.5 sets bit 2 and elevation 3.5; Z = 0 writes no Z.
        if (this.GetShape().InsertionPoint.Z != 0)
        {
            dataFlags = (short)(dataFlags | (short)2);
            elevation = this.GetShape().InsertionPoint.Z;
        }

        thickness = this.GetShape().Thickness;
    }

    protected override bool WriteHeader(BitWriter5 dwgHandleSupplier, byte kind, short dataFlags, double elevation, double thickness)
    {
        // Finds the style reference by the code 5 set in OnReadHeader and uses the first match.
        var tables = this.GetReferences().FindAll((HandleEntry st) => st.GetCode() == 5);
        var tableIndex = (short)this.reader2.GetRemainingBytes(tables[0].GetHandle(), SymbolTableKind.STYLE_TABLE);
        this.reader.WriteShortFlagged(tableIndex);
        this.reader.WritePoint2DCoords(this.GetShape().InsertionPoint);
        // The style index read earlier is written back.
        this.reader.WriteShortFlagged((short)this.GetStyleIndex());
        if ((dataFlags & 1) > 0)
        {
            this.reader.WritePoint3DCoords(this.GetShape().ExtrusionDirection);
        }

        if ((dataFlags & 2) > 0)
        {
            this.reader.WriteReal(this.GetShape().InsertionPoint.Z);
        }

        return true;
    }
}
