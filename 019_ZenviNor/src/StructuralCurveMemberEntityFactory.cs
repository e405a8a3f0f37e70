/*
 * Returns a new IfcStructuralCurveMember2X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class StructuralCurveMemberEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcStructuralCurveMember2X3();
	}
}
