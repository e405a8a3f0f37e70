/*
 * Returns a new IFC4 structural surface member entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Ifc4StructuralSurfaceMemberFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcStructuralSurfaceMember4();
	}
}
