/*
 * Supplies a new IfcWallStandardCase4 instance each time an entity is requested.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

#pragma warning disable CS1591
internal sealed class WallStandardCaseFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcWallStandardCase4();
    }
}
#pragma warning restore CS1591
