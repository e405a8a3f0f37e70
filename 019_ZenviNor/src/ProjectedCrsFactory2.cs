/*
 * Supplies a new IFC4X3 projected CRS entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class ProjectedCrsFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcProjectedCRS4X3();
    }
}
