/*
 * Creates a new IfcLineIndex4 instance each time GetIfcType is called.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcLineIndex4Factory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLineIndex4();
    }
}
