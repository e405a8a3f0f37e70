/*
 * Supplies a new IfcPropertyListValue4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class PropertyListValueFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPropertyListValue4();
    }
}
