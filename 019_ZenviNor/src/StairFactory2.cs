/// <summary>
/// Returns a new IFC2X3 stair entity on each call.
/// </summary>
internal sealed class StairFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcStair2X3();
    }
}
