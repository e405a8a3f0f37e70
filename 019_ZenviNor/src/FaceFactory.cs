/*
 * Supplies a new IfcFace2X3 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class FaceFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcFace2X3();
	}
}
