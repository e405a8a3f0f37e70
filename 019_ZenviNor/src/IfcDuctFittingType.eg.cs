/// <summary>
/// Implements IEntityProvider2 by returning a new IFC4 IfcDuctFittingType4 instance on every call.
/// </summary>
internal sealed class Ifc4DuctFittingTypeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() { return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDuctFittingType4(); }
}
