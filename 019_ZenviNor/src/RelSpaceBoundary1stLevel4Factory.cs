/// <summary>
/// Supplies a newly constructed IFC4 IfcRelSpaceBoundary1stLevel4 entity on each GetEntity call.
/// </summary>
internal sealed class RelSpaceBoundary1stLevel4Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRelSpaceBoundary1stLevel4();
    }
}
