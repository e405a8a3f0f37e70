/*
 * Each GetEntity call returns a new IFC2X3 standard-case wall entity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class Ifc2x3WallStandardCaseFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() {
        return new IfcWallStandardCase2X3();
    }
}
