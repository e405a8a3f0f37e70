/*
 * Supplies IFC4 entities through IEntityProvider2: each GetEntity call builds and returns a
 * separate new IfcReinforcingBarType4 instance.
 */
using IfcReinforcingBarType4Class = ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcReinforcingBarType4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
internal sealed class Ifc4ReinforcingBarTypeFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcReinforcingBarType4Class();
    }
}
