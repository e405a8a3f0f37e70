/*
 * Supplies a newly constructed IfcConstructionProductResourceType4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcConstructionProductResourceType : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcConstructionProductResourceType4();
    }
}
