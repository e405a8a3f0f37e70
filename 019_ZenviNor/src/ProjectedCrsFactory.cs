/*
 * Returns a fresh IfcProjectedCRS4 entity from every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class ProjectedCrsFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcProjectedCRS4();
    }
}
