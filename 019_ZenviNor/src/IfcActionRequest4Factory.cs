/// <summary>
/// Produces a fresh IFC4 IfcActionRequest4 entity on every GetEntity call.
/// </summary>
internal sealed class IfcActionRequest4Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcActionRequest4();
    }
}
