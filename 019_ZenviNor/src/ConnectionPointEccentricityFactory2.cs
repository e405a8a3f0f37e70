/*
 * Returns a newly constructed IFC4 connection point eccentricity entity whenever GetEntity is
 * called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class ConnectionPointEccentricityFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcConnectionPointEccentricity4();
    }
}
