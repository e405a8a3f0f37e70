/// <summary>
/// Returns a new, empty IfcRevolvedAreaSolidTapered4 entity each call.
/// </summary>
internal sealed class RevolvedAreaSolidTapered4Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRevolvedAreaSolidTapered4();
    }
}
