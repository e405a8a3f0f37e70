/*
 * Creates a new IFC4 IfcCompositeCurveSegment4 entity for each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
internal sealed class IfcCompositeCurveSegmentFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCompositeCurveSegment4();
    }
}
