/*
 * Supplies a new IFC4 circle entity on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class CircleFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcCircle4();
	}
}
