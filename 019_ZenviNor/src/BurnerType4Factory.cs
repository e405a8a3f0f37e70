/*
 * Returns a freshly constructed IfcBurnerType4 entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class BurnerType4Factory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcBurnerType4();
    }
}
