/// <summary>
/// Reads and writes a shape entity's geometry. HasExtendedData reads the insertion point, size,
/// angles, scale, thickness, shape index and extrusion in that order, and HasExtraData writes them
/// back in the same order. Angles are kept in degrees on the shape but stored in radians.
/// ReadExtraData later resolves the shape's style handle from the reference list.
/// </summary>
internal class ShapeObjectModel : CadEntityHandler2 {
    private ZenviNor.FileFormats.Cad.CadObjects.CadShape shape;
    /// <summary>
    /// Mirrors the shape index most recently read or written.
    /// </summary>
    private int styleIndex;
    public ShapeObjectModel(ZenviNor.FileFormats.Cad.CadObjects.CadShape a, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType b, DimensionData c) : base(a, b, c) {
        shape = a;
    }
    protected ZenviNor.FileFormats.Cad.CadObjects.CadShape GetShape() {
        return shape;
    }
    protected int GetStyleIndex() {
        return styleIndex;
    }
    protected void SetStyleIndex(int a) {
        styleIndex = a;
    }
    public override void ReadExtraData(EntityCollection a) {
        base.ReadExtraData(a);
        foreach (HandleEntry c in GetReferences()) {
            // Only code-5 references are considered. The first one that resolves to a
            // TextStyleRecord2 sets StyleHandle and ends the search; if none does, StyleHandle
            // keeps its previous value.
            if (c.GetCode() != 5) {
                continue;
            }
            TextStyleRecord2 g = (object)a.FindByHandle(c.GetHandle()) as TextStyleRecord2;
            if (g == null) {
                continue;
            }
            shape.StyleHandle = g.GetStyle().ObjectHandle;
            return;
        }
    }
    public override bool HasExtendedData() {
        Read3DPointInto(shape.InsertionPoint);
        shape.Size = ReadDoubleField();
        // The stored value is in radians and is converted to degrees here; HasExtraData converts
        // back, so a stored value of π becomes 180.
        shape.RotationAngle = AngleConverter.RadiansToDegrees(ReadDoubleField());
        shape.XScale = ReadDoubleField();
        shape.ObliqueAngle = AngleConverter.RadiansToDegrees(ReadDoubleField());
        shape.Thickness = ReadDoubleField();
        // The one short value read sets both the mirrored field and the shape's index.
        short g = ReadShort();
        styleIndex = g;
        shape.ShapeIndex = g;
        Read3DPointInto(shape.ExtrusionDirection);
        return true;
    }
    /// <summary>
    /// Sets styleIndex from the shape index before writing, so the index written is the shape's
    /// current shape index.
    /// </summary>
    protected override bool HasExtraData(BitWriter5 a) {
        styleIndex = (int)shape.ShapeIndex;
        // The write order must match HasExtendedData's read order, or reading the data back would
        // shift every field.
        reader.WritePoint3D(shape.InsertionPoint);
        reader.WriteDouble(shape.Size);
        reader.WriteDouble(AngleConverter.DegreesToRadians(shape.RotationAngle));
        reader.WriteDouble(shape.XScale);
        reader.WriteDouble(AngleConverter.DegreesToRadians(shape.ObliqueAngle));
        reader.WriteDouble(shape.Thickness);
        // An index outside the short range is truncated to 16 bits by the unchecked cast.
        reader.WriteSmallInt((short)styleIndex);
        reader.WritePoint3D(shape.ExtrusionDirection);
        return true;
    }
    internal override string ReadText() {
        // Text is carried as a label in both directions.
        return ReadLabel();
    }
    internal override void WriteText(string a) {
        WriteLabel(a);
    }
}
