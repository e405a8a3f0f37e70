/// <summary>
/// Returns a new IFC4 lamp type entity on each call.
/// </summary>
internal sealed class LampTypeFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcLampType4();
    }
}
