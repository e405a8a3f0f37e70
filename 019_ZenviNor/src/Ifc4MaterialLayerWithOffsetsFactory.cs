/*
 * Creates a new IFC4 material layer with offsets entity instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Ifc4MaterialLayerWithOffsetsFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMaterialLayerWithOffsets4();
    }
}
