/*
 * Supplies a new IFC4X3 IfcRelConnectsStructuralMember4X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcRelConnectsStructuralMemberFactory4X3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelConnectsStructuralMember4X3();
    }
}
