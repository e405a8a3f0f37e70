/*
 * Supplies a new IfcTubeBundleType4 instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class Ifc4TubeBundleTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTubeBundleType4();
    }
}
