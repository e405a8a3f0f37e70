/*
 * Returns a new IfcReparametrisedCompositeCurveSegment4X3 entity on every GetEntity call, through
 * the IEntityProvider2 interface.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcReparametrisedCompositeCurveSegmentFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcReparametrisedCompositeCurveSegment4X3();
    }
}
