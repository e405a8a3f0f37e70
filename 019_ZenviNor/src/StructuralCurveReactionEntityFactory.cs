/*
 * Returns a new IfcStructuralCurveReaction4X3 entity on each IEntityProvider2.GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class StructuralCurveReactionEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcStructuralCurveReaction4X3();
    }
}
