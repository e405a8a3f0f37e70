/// <summary>
/// Creates a fresh IfcApplication4X3 entity instance on each GetEntity call.
/// </summary>
internal sealed class Application4X3EntityFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcApplication4X3();
    }
}
