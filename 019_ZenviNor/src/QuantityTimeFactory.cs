/*
 * Creates a new IfcQuantityTime4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class QuantityTimeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcQuantityTime4X3(); }
}
