/// <summary>
/// Returns a new IfcFlowInstrumentType4 entity on every GetEntity call.
/// </summary>
internal sealed class FlowInstrumentTypeFactory2 : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcFlowInstrumentType4();
	}
}
