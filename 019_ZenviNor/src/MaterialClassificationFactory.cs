/// <summary>
/// Creates a new IFC2X3 material classification relationship entity on each call.
/// </summary>
internal sealed class MaterialClassificationFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcMaterialClassificationRelationship2X3();
    }
}
