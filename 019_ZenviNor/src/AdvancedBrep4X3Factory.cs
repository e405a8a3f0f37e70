/*
 * Supplies a new IfcAdvancedBrep4X3 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class AdvancedBrep4X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcAdvancedBrep4X3();
    }
}
