/// <summary>
/// Returns a new IFC4 IfcLamp4 entity on every call.
/// </summary>
internal sealed class IfcLamp4Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcLamp4();
    }
}
