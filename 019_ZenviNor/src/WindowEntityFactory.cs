/// <summary>
/// Returns a new IFC2X3 window entity on every call.
/// </summary>
internal sealed class WindowEntityFactory:IEntityProvider2
{
public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
=>new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcWindow2X3();
}
