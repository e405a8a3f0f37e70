/// <summary>
/// Creates a new IFC4 IfcProjectionElement4 entity on each GetEntity call.
/// </summary>
internal sealed class ProjectionElement4Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcProjectionElement4();
    }
}
