/*
 * Makes a new IFC2X3 IfcFlowInstrumentType2X3 entity on each call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class FlowInstrumentTypeFactory3 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcFlowInstrumentType2X3();
	}
}
