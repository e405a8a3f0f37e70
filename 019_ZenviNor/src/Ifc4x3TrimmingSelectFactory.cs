/*
 * Creates a new IFC4X3 trimming-select type on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class Ifc4x3TrimmingSelectFactory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new IfcTrimmingSelect4X3();
    }
}
