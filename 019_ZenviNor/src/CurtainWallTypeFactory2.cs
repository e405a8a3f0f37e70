/*
 * Supplies a new IFC2X3 curtain wall type entity on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class CurtainWallTypeFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcCurtainWallType2X3();
	}
}
