/// <summary>
/// Supplies a new IFC2X3 asymmetric I-shape profile definition entity on each call.
/// </summary>
internal sealed class AsymmetricIShapeFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcAsymmetricIShapeProfileDef2X3();
    }
}
