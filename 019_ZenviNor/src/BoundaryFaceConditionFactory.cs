/*
 * Supplies a new IfcBoundaryFaceCondition4X3 on each GetEntity call through IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class BoundaryFaceConditionFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcBoundaryFaceCondition4X3();
    }
}
