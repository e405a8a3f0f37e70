/*
 * Writes a point entity. HasExtraData emits the location, thickness, extrusion direction and
 * StartAngle in that fixed order and then returns true, and WriteString goes to the string-field
 * writer.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class PointObject2 : EntityHandlerBase
{
    private readonly CadPoint point;

    public PointObject2(BitWriter5 aReader, CadPoint point, DimensionData parent)
        : base(aReader, point, AcDbObjectType.POINT, parent)
    {
        this.point = point;
    }

    protected override bool HasExtraData()
    {
        WritePoint3D(point.PointLocation);
        WriteThickness(point.Thickness);
        WriteExtrusion(point.ExtrusionDirection);
        WriteDouble(point.StartAngle);

        return true;
    }

    public override void WriteString(string aString)
    {
        WriteStringField(aString);
    }
}
