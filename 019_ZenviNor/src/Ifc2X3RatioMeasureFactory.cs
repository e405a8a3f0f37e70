/*
 * Supplies IFC2X3 ratio measure types through IIfcTypeProvider, building a new IfcRatioMeasure2X3
 * on every call.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using RatioMeasureClass = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcRatioMeasure2X3;
using ZenviNor.FileFormats.Ifc;
internal sealed class Ifc2X3RatioMeasureFactory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new RatioMeasureClass();
    }
}
