/// <summary>
/// Produces a fresh IFC4X3 IfcRelAssociatesApproval4X3 entity on every GetEntity call.
/// </summary>
internal sealed class IfcRelAssociatesApproval4X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelAssociatesApproval4X3();
    }
}
