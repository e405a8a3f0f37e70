/// <summary>
/// Creates a new, empty IFC4 IfcSeamCurve entity on each call.
/// </summary>
internal sealed class IfcSeamCurveFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSeamCurve4();
    }
}
