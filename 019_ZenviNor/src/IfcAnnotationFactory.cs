/*
 * Returns a new IfcAnnotation2X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcAnnotationFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcAnnotation2X3();
	}
}
