/*
 * Supplies a new IfcReinforcementBarProperties4 instance on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcReinforcementBarPropertiesFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcReinforcementBarProperties4();
	}
}
