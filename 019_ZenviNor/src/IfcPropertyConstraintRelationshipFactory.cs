/*
 * Returns a new IfcPropertyConstraintRelationship2X3 entity on each GetEntity call, through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcPropertyConstraintRelationshipFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcPropertyConstraintRelationship2X3();
	}
}
