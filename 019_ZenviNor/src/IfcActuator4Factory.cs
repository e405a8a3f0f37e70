/*
 * Creates a new IfcActuator4 instance each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcActuator4Factory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcActuator4();
    }
}
