/// <summary>
/// Creates a fresh IfcSystemFurnitureElement4X3 entity from the IFC4X3 entity set on every call.
/// </summary>
internal sealed class SystemFurnitureElementFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcSystemFurnitureElement4X3();
    }
}
