/*
 * Each GetIfcType call returns a new IFC2X3 derived measure value.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class Ifc2x3DerivedMeasureValueFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() {
        return new IfcDerivedMeasureValue2X3();
    }
}
