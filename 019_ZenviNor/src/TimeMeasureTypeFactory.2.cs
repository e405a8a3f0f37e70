using ZenviNor.FileFormats.Ifc;

/// <summary>
/// Supplies a new IFC4X3 time measure value.
/// </summary>
internal sealed class TimeMeasureTypeFactory : IIfcTypeProvider {
	public IIfcType GetIfcType() {
		IIfcType result = new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTimeMeasure4X3();
		return result;
	}
}
