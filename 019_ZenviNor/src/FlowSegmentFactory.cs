/// <summary>
/// Creates IfcFlowSegment entities.
/// </summary>
internal sealed class FlowSegmentFactory : IEntityProvider2
{
    /// <summary>
    /// Returns a new instance on every call, so callers never share an entity.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcFlowSegment4X3();
    }
}
