/*
 * Returns a new IfcSpaceHeaterType2X3 entity each time GetEntity is called.
 */
using System.Drawing.Drawing2D;

internal sealed class SpaceHeaterTypeFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSpaceHeaterType2X3();
	}
}
