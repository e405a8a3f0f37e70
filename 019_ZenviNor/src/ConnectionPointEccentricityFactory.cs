/*
 * Supplies a new IFC4X3 connection point eccentricity entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class ConnectionPointEccentricityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        IIfcEntity entity = new IfcConnectionPointEccentricity4X3();
        return entity;
    }
}
