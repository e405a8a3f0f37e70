/*
 * Each GetIfcType call returns a new IFC4X3 derived measure value.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class Ifc4x3DerivedMeasureValueFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() {
        return new IfcDerivedMeasureValue4X3();
    }
}
