/*
 * Creates a new IFC4 space type entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class SpaceTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcSpaceType4();
	}
}
