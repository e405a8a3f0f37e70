/// <summary>
/// Creates a fresh IfcBoundaryEdgeCondition4 entity from the IFC4 entity set on every call.
/// </summary>
internal sealed class BoundaryEdgeConditionFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcBoundaryEdgeCondition4();
    }
}
