/*
 * Supplies a new IfcPositiveRatioMeasure4X3 value on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
class PositiveRatioTypeFactory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new IfcPositiveRatioMeasure4X3();
    }
}
