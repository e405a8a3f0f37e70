/*
 * Returns a new IfcSpecularHighlightSelect4X3 as an IIfcType on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
internal sealed class Ifc4X3SpecularHighlightSelectFactory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new IfcSpecularHighlightSelect4X3();
    }
}
