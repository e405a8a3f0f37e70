/// <summary>
/// Creates a fresh IfcMaterial4X3 entity instance on each GetEntity call.
/// </summary>
internal sealed class Material4X3EntityFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterial4X3();
    }
}
