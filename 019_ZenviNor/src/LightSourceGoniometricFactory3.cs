/*
 * Creates a fresh IFC4 goniometric light source entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class LightSourceGoniometricFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcLightSourceGoniometric4();
    }
}
