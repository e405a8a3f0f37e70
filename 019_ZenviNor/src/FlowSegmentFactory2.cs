/// <summary>
/// Returns a new IFC2X3 IfcFlowSegment entity from each GetEntity call.
/// </summary>
internal sealed class FlowSegmentFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcFlowSegment2X3();
    }
}
