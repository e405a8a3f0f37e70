using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Writes a Circle entity, defined by a center point and radius.
/// </summary>
internal class CircleWriter : EntityHandlerBase
{
    private readonly CadCircle _circle;

    public CircleWriter(BitWriter5 adDBTableMember, CadCircle adCircle, DimensionData adDBHandle, AcDbObjectType enm = AcDbObjectType.CIRCLE)
        : base(adDBTableMember, adCircle, enm, adDBHandle)
    {
        _circle = adCircle;
    }

    /// <summary>
    /// Writes circle entity data
    /// </summary>
    /// <returns>Always true</returns>
    protected override bool HasExtraData()
    {
        WritePoint3D(_circle.CenterPoint);
        WriteDouble(_circle.Radius);
        WriteThickness(_circle.Thickness);
        WriteExtrusion(_circle.ExtrusionDirection);
        return true;
    }

    public override void WriteString(string filePath)
    {
        WriteStringField(filePath);
    }
}
