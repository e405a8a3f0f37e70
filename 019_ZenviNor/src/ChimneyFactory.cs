/*
 * Provides a new IfcChimney4 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class ChimneyFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcChimney4();
    }
}
