/// <summary>
/// Creates a new, empty IFC4 IfcCompositeProfileDef entity on each call.
/// </summary>
internal sealed class IfcCompositeProfileDefFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCompositeProfileDef4();
    }
}
