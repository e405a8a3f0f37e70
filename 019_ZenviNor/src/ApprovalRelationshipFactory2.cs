/*
 * Returns a new IfcApprovalRelationship4X3 entity from every GetEntity call; no instance is
 * shared.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class ApprovalRelationshipFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcApprovalRelationship4X3();
	}
}
