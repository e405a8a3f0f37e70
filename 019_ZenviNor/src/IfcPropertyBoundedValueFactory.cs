/*
 * Returns a fresh IFC4 bounded property value entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcPropertyBoundedValueFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPropertyBoundedValue4();
    }
}
