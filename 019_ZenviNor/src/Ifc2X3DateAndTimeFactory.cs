/// <summary>
/// Implements IEntityProvider2 by returning a new IfcDateAndTime2X3 instance on every call.
/// </summary>
internal sealed class Ifc2X3DateAndTimeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() { return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDateAndTime2X3(); }
}
