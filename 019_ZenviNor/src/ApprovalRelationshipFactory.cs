/*
 * Hands out a new IfcApprovalRelationship4 entity each time GetEntity is called through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class ApprovalRelationshipFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcApprovalRelationship4();
	}
}
