/*
 * Provider that returns a new IFC2X3 annotation surface entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class AnnotationSurface2X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcAnnotationSurface2X3();
	}
}
