/// <summary>
/// Creates a fresh IFC2X3 IfcMaterialList entity on every GetEntity call.
/// </summary>
internal sealed class MaterialListFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcMaterialList2X3();
    }
}
