/*
 * Creates a new IFC4X3 connection-with-eccentricity relationship entity on each GetEntity call,
 * typed as IIfcEntity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class RelConnectsWithEccentricityEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return (IIfcEntity)new IfcRelConnectsWithEccentricity4X3();
    }
}
