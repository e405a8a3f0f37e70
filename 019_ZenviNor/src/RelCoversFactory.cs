/// <summary>
/// Supplies a new IFC4X3 relationship entity that covers building elements on each call.
/// </summary>
internal sealed class RelCoversFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelCoversBldgElements4X3();
    }
}
