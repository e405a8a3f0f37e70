/*
 * Supplies a new IfcDraughtingCallout2X3 each time an entity is requested.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcDraughtingCalloutEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcDraughtingCallout2X3();
	}
}
