/*
 * Returns a new IfcMonetaryMeasure4 as an IIfcType on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
internal sealed class Ifc4MonetaryMeasureFactory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new IfcMonetaryMeasure4();
    }
}
