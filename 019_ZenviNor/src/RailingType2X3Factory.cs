/// <summary>
/// Returns a new, empty IfcRailingType2X3 entity on each call.
/// </summary>
internal sealed class RailingType2X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRailingType2X3();
    }
}
