/*
 * Creates a new IFC2X3 constraint relationship entity on each GetEntity call, typed as IIfcEntity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class ConstraintRelationshipEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return (IIfcEntity)new IfcConstraintRelationship2X3();
    }
}
