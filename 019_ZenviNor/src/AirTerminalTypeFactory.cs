/*
 * Supplies a new IfcAirTerminalType4X3 instance on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class AirTerminalTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcAirTerminalType4X3();
	}
}
