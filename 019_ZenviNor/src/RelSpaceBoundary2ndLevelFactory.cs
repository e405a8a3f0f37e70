/*
 * Supplies a new IfcRelSpaceBoundary2ndLevel4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class RelSpaceBoundary2ndLevelFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelSpaceBoundary2ndLevel4();
    }
}
