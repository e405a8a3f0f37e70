/// <summary>
/// Returns a new IFC4X3 flow instrument entity on every call.
/// </summary>
internal sealed class FlowInstrumentFactory:IEntityProvider2
{
public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
=>new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcFlowInstrument4X3();
}
