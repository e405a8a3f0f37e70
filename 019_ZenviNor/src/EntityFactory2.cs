/*
 * Each GetEntity call returns a new IFC4X3 reinforcement definition properties entity.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class EntityFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity() => 
        new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcReinforcementDefinitionProperties4X3();
}
