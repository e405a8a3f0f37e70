/*
 * Returns a new IfcBendingParameterSelect4 as an IIfcType on every call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;
internal sealed class Ifc4BendingParameterSelectFactory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new IfcBendingParameterSelect4();
    }
}
