/*
 * Each GetEntity call returns a new IFC2X3 IfcRelConnectsWithEccentricity2X3 entity, never a
 * shared one.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcRelConnectsWithEccentricityFactory2X3 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcRelConnectsWithEccentricity2X3();
    }
}
