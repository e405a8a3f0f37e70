/*
 * Makes a new IFC2X3 IfcFlowMovingDevice2X3 entity on each call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class FlowMovingDeviceFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcFlowMovingDevice2X3();
	}
}
