/*
 * Creates a new IFC2X3 sphere entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class SphereFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcSphere2X3();
    }
}
