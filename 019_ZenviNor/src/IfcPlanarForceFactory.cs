/*
 * Supplies a new IFC4 structural planar force load entity each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcPlanarForceFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcStructuralLoadPlanarForce4();
    }
}
