/*
 * Builds a new IfcLampType2X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;


internal sealed class LampTypeFactory3 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcLampType2X3();
    }
}
