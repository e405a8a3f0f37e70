/*
 * Supplies a new IfcCurtainWall4X3 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class CurtainWallFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcCurtainWall4X3();
	}
}
