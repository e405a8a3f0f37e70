/*
 * Supplies a new IFC2X3 composite curve segment entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class CompositeCurveSegmentFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcCompositeCurveSegment2X3(); }
}
