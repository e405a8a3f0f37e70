/// <summary>
/// Returns a new IFC4X3 air terminal box type entity on every call.
/// </summary>
internal sealed class AirTerminalBoxTypeFactory:IEntityProvider2
{
public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
=>new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcAirTerminalBoxType4X3();
}
