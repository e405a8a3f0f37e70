/*
 * Creates a new IfcLocalPlacement2X3 instance each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcLocalPlacement2X3Factory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcLocalPlacement2X3();
    }
}
