/*
 * Supplies a new IfcAirToAirHeatRecoveryType4X3 entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
class HeatRecoveryEntityFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcAirToAirHeatRecoveryType4X3();
    }
}
