/*
 * Returns a new IfcSpecularRoughness4 as an IIfcType on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
internal sealed class Ifc4SpecularRoughnessFactory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new IfcSpecularRoughness4();
    }
}
