/// <summary>
/// Supplies a new IFC2X3 T-shape profile definition entity on each call.
/// </summary>
internal sealed class TShapeProfileFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcTShapeProfileDef2X3();
    }
}
