/// <summary>
/// Returns a fresh IFC2X3 IfcStairFlightType2X3 entity instance on every call.
/// </summary>
internal sealed class StairFlightType2X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcStairFlightType2X3();
    }
}
