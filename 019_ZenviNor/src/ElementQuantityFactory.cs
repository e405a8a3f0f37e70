/*
 * Supplies a new, empty IfcElementQuantity4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class ElementQuantityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcElementQuantity4X3(); }
}
