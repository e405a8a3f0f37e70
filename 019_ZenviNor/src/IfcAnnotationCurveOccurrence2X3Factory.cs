/*
 * Returns a new IFC2X3 IfcAnnotationCurveOccurrence2X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcAnnotationCurveOccurrence2X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcAnnotationCurveOccurrence2X3();
    }
}
