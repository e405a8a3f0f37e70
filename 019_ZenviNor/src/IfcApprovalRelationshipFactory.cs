/*
 * Returns a new IFC2X3 approval relationship entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcApprovalRelationshipFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcApprovalRelationship2X3();
	}
}
