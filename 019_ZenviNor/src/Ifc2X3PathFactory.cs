/*
 * Returns a new IfcPath2X3 entity as an IIfcEntity each time GetEntity runs.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc;
internal sealed class Ifc2X3PathFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPath2X3();
    }
}
