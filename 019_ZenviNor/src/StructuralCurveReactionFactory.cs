/*
 * Supplies a new IFC4 structural curve reaction entity on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class StructuralCurveReactionFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcStructuralCurveReaction4();
    }
}
