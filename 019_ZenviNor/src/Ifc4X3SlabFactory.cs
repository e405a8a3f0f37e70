/*
 * Creates a new IfcSlab4X3 entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4X3SlabFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSlab4X3();
    }
}
