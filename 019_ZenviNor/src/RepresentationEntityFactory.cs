/*
 * Returns a new IfcRepresentation2X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class RepresentationEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRepresentation2X3();
	}
}
