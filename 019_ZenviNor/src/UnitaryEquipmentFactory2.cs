/*
 * Supplies a new, empty IfcUnitaryEquipment4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class UnitaryEquipmentFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcUnitaryEquipment4X3(); }
}
