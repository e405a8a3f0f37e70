/// <summary>
/// Returns a new, empty IfcSwitchingDevice4X3 entity on each call.
/// </summary>
internal sealed class SwitchingDevice4X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcSwitchingDevice4X3();
    }
}
