using ZenviNor.FileFormats.Ifc;

/// <summary>
/// Supplies a new IFC4X3 magnetic flux measure value.
/// </summary>
internal sealed class MagneticFluxMeasureTypeFactory : IIfcTypeProvider {
	public IIfcType GetIfcType() {
		IIfcType result = new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMagneticFluxMeasure4X3();
		return result;
	}
}
