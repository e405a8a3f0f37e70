/*
 * Creates a new IfcElectricAppliance4X3 instance each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcElectricAppliance4X3Factory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcElectricAppliance4X3();
    }
}
