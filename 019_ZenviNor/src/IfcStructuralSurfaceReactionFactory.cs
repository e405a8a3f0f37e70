/*
 * Supplies a new IfcStructuralSurfaceReaction4 instance on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcStructuralSurfaceReactionFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcStructuralSurfaceReaction4();
	}
}
