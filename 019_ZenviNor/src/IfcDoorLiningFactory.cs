/// <summary>
/// Creates a new IFC2X3 door lining properties entity on every call.
/// </summary>
internal sealed class IfcDoorLiningFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDoorLiningProperties2X3();
}
