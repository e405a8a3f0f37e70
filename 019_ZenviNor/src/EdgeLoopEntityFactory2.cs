/*
 * Creates a new IFC4X3 edge loop entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class EdgeLoopEntityFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcEdgeLoop4X3();
	}
}
