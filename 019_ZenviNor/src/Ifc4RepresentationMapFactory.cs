/*
 * Produces a new IfcRepresentationMap4 entity for each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Ifc4RepresentationMapFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRepresentationMap4();
	}
}
