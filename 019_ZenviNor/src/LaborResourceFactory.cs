/*
 * Creates a new IFC4 labor resource entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class LaborResourceFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcLaborResource4();
    }
}
