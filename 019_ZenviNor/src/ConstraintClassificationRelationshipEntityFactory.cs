/*
 * Supplies a new IFC2X3 constraint classification relationship entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class ConstraintClassificationRelationshipEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcConstraintClassificationRelationship2X3();
	}
}
