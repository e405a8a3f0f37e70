/// <summary>
/// Returns a fresh IFC2X3 IfcPlaneAngleMeasure2X3 type instance on every call.
/// </summary>
internal sealed class PlaneAngleMeasure2X3Factory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPlaneAngleMeasure2X3();
    }
}
