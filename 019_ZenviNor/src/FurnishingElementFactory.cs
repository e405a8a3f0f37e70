/*
 * Creates a new IFC4 furnishing element entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class FurnishingElementFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcFurnishingElement4();
    }
}
