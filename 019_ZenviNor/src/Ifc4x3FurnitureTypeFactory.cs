/// <summary>
/// Returns a new IfcFurnitureType4X3 entity on every GetEntity call.
/// </summary>
internal sealed class Ifc4x3FurnitureTypeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcFurnitureType4X3();
    }
}
