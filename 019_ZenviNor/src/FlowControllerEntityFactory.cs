/*
 * Supplies a new IFC2X3 flow controller entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class FlowControllerEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcFlowController2X3();
	}
}
