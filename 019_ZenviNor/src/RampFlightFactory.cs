/*
 * Supplies a new IFC4X3 ramp flight entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class RampFlightFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRampFlight4X3();
	}
}
