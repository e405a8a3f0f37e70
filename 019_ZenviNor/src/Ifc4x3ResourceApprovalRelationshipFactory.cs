/*
 * Returns a new IFC4X3 resource approval relationship entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4x3ResourceApprovalRelationshipFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcResourceApprovalRelationship4X3();
	}
}
