/*
 * Returns a new IfcTopologyRepresentation2X3 entity on every GetEntity call, sharing no state.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcTopologyRepresentation2X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcTopologyRepresentation2X3();
	}
}
