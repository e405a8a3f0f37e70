/*
 * Creates a fresh IFC4X3 planar box entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class PlanarBoxFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPlanarBox4X3();
    }
}
