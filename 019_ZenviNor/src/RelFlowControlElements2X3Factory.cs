/// <summary>
/// Supplies a newly constructed IFC2X3 IfcRelFlowControlElements2X3 entity on each GetEntity call.
/// </summary>
internal sealed class RelFlowControlElements2X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelFlowControlElements2X3();
    }
}
