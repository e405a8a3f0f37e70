/*
 * Creates a new IFC4X3 label type on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class Ifc4x3LabelFactory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new IfcLabel4X3();
    }
}
