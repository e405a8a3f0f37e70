/*
 * Supplies a new IfcLightSourceAmbient2X3 entity through IEntityProvider2, creating a separate
 * instance on every call.
 */
using IfcLightSourceAmbient2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcLightSourceAmbient2X3;
using ZenviNor.FileFormats.Ifc;
internal sealed class Ifc2X3LightSourceAmbientFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcLightSourceAmbient2X3();
    }
}
