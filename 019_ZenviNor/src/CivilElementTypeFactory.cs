/// <summary>
/// Creates a fresh IfcCivilElementType4 entity from the IFC4 entity set on every call.
/// </summary>
internal sealed class CivilElementTypeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCivilElementType4();
    }
}
