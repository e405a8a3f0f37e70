/*
 * Maps a CadEllipse to and from its record. The center, major-axis end point and extrusion
 * direction are stored as 3D points, followed by the axis ratio, start angle and end angle as
 * doubles.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class EllipseEntity : CadEntityHandler2
{
    private CadEllipse ellipse;

    public EllipseEntity(CadEllipse ellipse, AcDbObjectType type, DimensionData data)
      : base(ellipse, type, data)
    {
        this.ellipse = ellipse;
    }

    /// <summary>
    /// This override is the read path. It fills the ellipse in the same field order used on write
    /// and always reports success.
    /// </summary>
    public override bool HasExtendedData()
    {
        Read3DPointInto(ellipse.CenterPoint);
        Read3DPointInto(ellipse.MajorEndPoint);
        Read3DPointInto(ellipse.ExtrusionDirection);
        ellipse.AxisRatio = ReadDoubleField();
        ellipse.StartAngle = ReadDoubleField();
        ellipse.EndAngle = ReadDoubleField();
        return true;
    }

    /// <summary>
    /// The write order must match the read order above, or the fields would be read back into the
    /// wrong properties.
    /// </summary>
    protected override bool HasExtraData(BitWriter5 writer)
    {
        reader.WritePoint3D(ellipse.CenterPoint);
        reader.WritePoint3D(ellipse.MajorEndPoint);
        reader.WritePoint3D(ellipse.ExtrusionDirection);
        reader.WriteDouble(ellipse.AxisRatio);
        reader.WriteDouble(ellipse.StartAngle);
        reader.WriteDouble(ellipse.EndAngle);
        return true;
    }

    internal override string ReadText() => ReadLabel();

    internal override void WriteText(string text) => WriteLabel(text);

    /// <summary>
    /// Keeps the typed field in step when a different entity is assigned. The cast throws if that
    /// entity is not a CadEllipse.
    /// </summary>
    protected override void OnEntityAssigned(CadEntityBase entity) => ellipse = (CadEllipse)entity;
}
