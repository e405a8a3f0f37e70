/*
 * Creates a new IfcStructuralCurveMember4X3 entity for each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4X3StructuralCurveMemberFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcStructuralCurveMember4X3();
	}
}
