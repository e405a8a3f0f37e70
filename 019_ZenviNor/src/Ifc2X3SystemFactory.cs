/*
 * Creates a new IFC2X3 system entity instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class Ifc2X3SystemFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSystem2X3();
    }
}
