/// <summary>
/// Returns a new, empty IfcCivilElementType4X3 entity on every GetEntity call.
/// </summary>
internal sealed class CivilElementType4X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCivilElementType4X3();
    }
}
