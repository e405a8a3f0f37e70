/// <summary>
/// Creates a fresh IfcMaterialProfileWithOffsets4X3 entity from the IFC4X3 entity set on every
/// call.
/// </summary>
internal sealed class MaterialProfileWithOffsetsFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialProfileWithOffsets4X3();
    }
}
