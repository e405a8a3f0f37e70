using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Creates IFC4 wall type entities.
/// </summary>
internal sealed class WallTypeEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcWallType4();
	}
}
