/*
 * Reads and writes a point entity's fields in the same order: location, thickness, extrusion
 * direction, then a double stored as StartAngle. Text goes through the label routines, and
 * OnEntityAssigned updates the cached point when the entity is replaced.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.Dwg.Helpers;
internal class CadPointWrapper : CadEntityHandler2
{
    private CadPoint point;

    public CadPointWrapper(CadPoint baseEntity, AcDbObjectType objectType, DimensionData versionReference)
        : base(baseEntity, objectType, versionReference)
    {
        point = baseEntity;
    }

    protected CadPoint GetPoint()
    {
        return point;
    }

    public override bool HasExtendedData()
    {
        Read3DPointInto(point.PointLocation);
        point.Thickness = ReadBitThickness();
        ReadBitExtrusion(point.ExtrusionDirection);
        point.StartAngle = ReadDoubleField();
        return true;
    }

    /// <summary>
    /// Must mirror the order in HasExtendedData so that a written point reads back the same.
    /// </summary>
    protected override bool HasExtraData(BitWriter5 flags)
    {
        reader.WritePoint3D(point.PointLocation);
        reader.WriteThickness(point.Thickness);
        reader.WriteExtrusion(point.ExtrusionDirection);
        reader.WriteDouble(point.StartAngle);
        return true;
    }

    internal override string ReadText()
    {
        return ReadLabel();
    }

    internal override void WriteText(string value)
    {
        WriteLabel(value);
    }

    protected override void OnEntityAssigned(CadEntityBase obj)
    {
        // The cast throws InvalidCastException if the entity is not a CadPoint.
        point = (CadPoint)obj;
    }
}
