/// <summary>
/// Creates an empty IFC4X3 mass density measure value.
/// </summary>
internal sealed class MassDensityMeasureFactory : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMassDensityMeasure4X3();
    }
}
