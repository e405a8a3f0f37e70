/*
 * Supplies IFC2X3 relationship entities through IEntityProvider2: each GetEntity call builds and
 * returns a separate new IfcRelOverridesProperties2X3.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using IfcRelOverridesProperties2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelOverridesProperties2X3;
using ZenviNor.FileFormats.Ifc;
internal sealed class Ifc2X3RelOverridesPropertiesFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcRelOverridesProperties2X3();
    }
}
