/// <summary>
/// Returns a new IFC 4x3 composite curve segment entity on every call.
/// </summary>
internal sealed class CompositeCurveSegmentFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCompositeCurveSegment4X3();
    }
}
