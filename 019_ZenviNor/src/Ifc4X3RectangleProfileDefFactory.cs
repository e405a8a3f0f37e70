/// <summary>
/// Implements IEntityProvider2 by returning a new IfcRectangleProfileDef4X3 instance on every call.
/// </summary>
internal sealed class Ifc4X3RectangleProfileDefFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() { return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRectangleProfileDef4X3(); }
}
