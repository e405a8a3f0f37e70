/// <summary>
/// Returns a new IFC4 stair type entity on every call.
/// </summary>
internal sealed class StairTypeFactory:IEntityProvider2
{
public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
=>new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStairType4();
}
