/*
 * Creates a new IFC4 structural-member connection relationship entity on each GetEntity call,
 * typed as IIfcEntity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class RelConnectsStructuralMemberEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return (IIfcEntity)new IfcRelConnectsStructuralMember4();
    }
}
