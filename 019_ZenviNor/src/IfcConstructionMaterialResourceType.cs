/*
 * Supplies a fresh IFC4X3 IfcConstructionMaterialResourceType4X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcConstructionMaterialResourceType : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcConstructionMaterialResourceType4X3();
    }
}
