/*
 * Creates a new IfcCompositeProfileDef4X3 entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class CompositeProfileDef4X3Factory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcCompositeProfileDef4X3();
    }
}
