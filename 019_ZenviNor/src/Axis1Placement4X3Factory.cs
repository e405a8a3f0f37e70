/*
 * Creates a new IfcAxis1Placement4X3 entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Axis1Placement4X3Factory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcAxis1Placement4X3();
    }
}
