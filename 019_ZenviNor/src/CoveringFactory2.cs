/// <summary>
/// Returns a newly constructed IFC4 IfcCovering entity from each GetEntity call.
/// </summary>
internal sealed class CoveringFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCovering4();
    }
}
