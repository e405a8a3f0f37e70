/// <summary>
/// Creates a new, empty IFC4X3 IfcAdvancedBrepWithVoids entity on each call.
/// </summary>
internal sealed class IfcAdvancedBrepWithVoidsFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcAdvancedBrepWithVoids4X3();
    }
}
