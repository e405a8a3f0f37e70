/*
 * Each GetEntity call returns a new IFC4 structural curve action entity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Ifc4StructuralCurveActionFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() {
        return new IfcStructuralCurveAction4();
    }
}
