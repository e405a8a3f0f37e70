/*
 * Supplies a new IFC2X3 goniometric light source entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class LightSourceGoniometricFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcLightSourceGoniometric2X3();
    }
}
