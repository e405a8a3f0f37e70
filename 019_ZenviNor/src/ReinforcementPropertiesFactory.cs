using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Creates IFC4 reinforcement definition property sets.
/// </summary>
internal sealed class ReinforcementPropertiesFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcReinforcementDefinitionProperties4();
	}
}
