/*
 * Supplies a new IFC4X3 material layer with offsets entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class MaterialLayerWithOffsetsFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMaterialLayerWithOffsets4X3();
    }
}
