/*
 * Each GetEntity call returns a new IfcCylindricalSurface4 entity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcCylindricalSurface4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCylindricalSurface4();
    }
}
