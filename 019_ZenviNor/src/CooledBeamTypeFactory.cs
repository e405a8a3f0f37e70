/// <summary>
/// Returns a new IFC4X3 cooled beam type entity on every call.
/// </summary>
internal sealed class CooledBeamTypeFactory:IEntityProvider2
{
public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
=>new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCooledBeamType4X3();
}
