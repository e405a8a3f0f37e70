/*
 * Supplies a new IfcBoundaryNodeCondition2X3 on each GetEntity call through IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class BoundaryNodeConditionFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcBoundaryNodeCondition2X3();
    }
}
