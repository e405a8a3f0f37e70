/*
 * Creates a new IfcRelAssignsToActor2X3 instance each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcRelAssignsToActor2X3Factory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelAssignsToActor2X3();
    }
}
