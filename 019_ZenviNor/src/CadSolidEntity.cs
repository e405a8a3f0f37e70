/*
 * Reads and writes the geometry of a solid CAD entity in a fixed order: thickness, one shared
 * elevation, four corners stored as X/Y pairs, and an extrusion direction. HasExtendedData reads
 * these fields into the held CadSolid, and HasExtraData writes them back in the same order. The
 * held solid is set by the constructor and replaced by OnEntityAssigned, so both paths act on the
 * entity that was assigned last. Text fields go through the label read and write helpers.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class CadSolidEntity : CadEntityHandler2
{
    private CadSolid solid;

    public CadSolidEntity(CadSolid cadObject, AcDbObjectType dbObjectType, DimensionData loader)
        : base(cadObject, dbObjectType, loader)
    {
        this.solid = cadObject;
    }

    protected CadSolid GetSolid()
    {
        return this.solid;
    }

    public override bool HasExtendedData()
    {
        this.solid.Thickness = this.ReadBitThickness();

        // The elevation is read once and becomes the Z of every corner; if it reads 5.0, all four
        // corners end with Z = 5.0.
        double num = this.ReadDoubleField();
        this.ReadCorner(this.solid.FirstCorner, num);
        this.ReadCorner(this.solid.SecondCorner, num);
        this.ReadCorner(this.solid.ThirdCorner, num);
        this.ReadCorner(this.solid.FourthCorner, num);

        this.ReadBitExtrusion(this.solid.ExtrusionDirection);
        return true;
    }

    protected override bool HasExtraData(BitWriter5 writer)
    {
        this.reader.WriteThickness(this.solid.Thickness);

        // Only the first corner's Z is written as the shared elevation, so after a write and a
        // read every corner comes back with that Z.
        double z = this.solid.FirstCorner.Z;
        this.reader.WriteDouble(z);

        this.WriteCorner(this.solid.FirstCorner, z);
        this.WriteCorner(this.solid.SecondCorner, z);
        this.WriteCorner(this.solid.ThirdCorner, z);
        this.WriteCorner(this.solid.FourthCorner, z);

        this.reader.WriteExtrusion(this.solid.ExtrusionDirection);
        return true;
    }

    protected override void OnEntityAssigned(CadEntityBase cadObject)
    {
        this.solid = (CadSolid)cadObject;
    }

    private void ReadCorner(Cad3DPoint point, double z)
    {
        point.X = this.ReadDouble();
        point.Y = this.ReadDouble();
        point.Z = z;
    }

    /// <summary>
    /// Writes only X and Y, because the Z value travels as the single elevation written before the
    /// corners.
    /// </summary>
    private void WriteCorner(Cad3DPoint point, double z)
    {
        this.reader.WriteReal(point.X);
        this.reader.WriteReal(point.Y);
    }

    internal override string ReadText()
    {
        return this.ReadLabel();
    }

    internal override void WriteText(string value)
    {
        this.WriteLabel(value);
    }
}
