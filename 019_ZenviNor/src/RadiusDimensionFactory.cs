/*
 * Supplies a new IfcRadiusDimension2X3 on each GetEntity call through IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class RadiusDimensionFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRadiusDimension2X3();
    }
}
