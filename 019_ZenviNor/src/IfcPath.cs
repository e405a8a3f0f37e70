/*
 * Supplies a new IfcPath4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcPath : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcPath4X3();
    }
}
