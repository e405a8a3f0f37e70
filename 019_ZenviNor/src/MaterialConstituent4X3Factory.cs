/*
 * Returns a new IfcMaterialConstituent4X3 entity object on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class MaterialConstituent4X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialConstituent4X3();
    }
}
