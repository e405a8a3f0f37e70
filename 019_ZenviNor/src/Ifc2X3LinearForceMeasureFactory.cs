/*
 * Returns a new IfcLinearForceMeasure2X3 value as an IIfcType on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
internal sealed class Ifc2X3LinearForceMeasureFactory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new IfcLinearForceMeasure2X3();
    }
}
