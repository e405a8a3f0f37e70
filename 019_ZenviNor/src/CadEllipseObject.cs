/*
 * Writes an ellipse entity through the shared entity-writing base, tagged with the ELLIPSE object
 * type. HasExtraData supplies the ellipse geometry.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

class CadEllipseObject : EntityHandlerBase
{
    ZenviNor.FileFormats.Cad.CadObjects.CadEllipse ellipseCadObj;
    public CadEllipseObject(BitWriter5 holder, ZenviNor.FileFormats.Cad.CadObjects.CadEllipse cad, DimensionData dxfParam)
        : base(holder, cad, AcDbObjectType.ELLIPSE, dxfParam)
    {
        ellipseCadObj = cad;
    }

    protected override bool HasExtraData()
    {
        // The fields go out in a fixed order: center, major-axis end point, extrusion direction,
        // axis ratio, start angle, end angle. Any reader must consume them in this order. The
        // method always returns true.
        WritePoint3D(ellipseCadObj.CenterPoint);
        WritePoint3D(ellipseCadObj.MajorEndPoint);
        WritePoint3D(ellipseCadObj.ExtrusionDirection);
        WriteDouble(ellipseCadObj.AxisRatio);
        WriteDouble(ellipseCadObj.StartAngle);
        WriteDouble(ellipseCadObj.EndAngle);
        return true;


    }
    public override void WriteString(string id)
    {
        WriteStringField(id);
    }
}
