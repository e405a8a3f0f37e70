/// <summary>
/// Creates a fresh IfcPolyLoop2X3 entity instance on each GetEntity call.
/// </summary>
internal sealed class PolyLoop2X3EntityFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPolyLoop2X3();
    }
}
