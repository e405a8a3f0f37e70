/*
 * Supplies a new IfcEquipmentStandard2X3 entity through IEntityProvider2, creating a separate
 * instance on every call.
 */
using IfcEquipmentStandard2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcEquipmentStandard2X3;
using ZenviNor.FileFormats.Ifc;
internal sealed class Ifc2X3EquipmentStandardFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcEquipmentStandard2X3();
    }
}
