/*
 * Supplies a new IfcDirection2X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcDirection : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcDirection2X3();
    }
}
