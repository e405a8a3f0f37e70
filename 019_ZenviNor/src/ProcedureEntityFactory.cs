/// <summary>
/// Returns a new IFC4X3 procedure entity on every call.
/// </summary>
internal sealed class ProcedureEntityFactory:IEntityProvider2
{
public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
=>new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcProcedure4X3();
}
