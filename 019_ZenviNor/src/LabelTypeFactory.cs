using ZenviNor.FileFormats.Ifc;

/// <summary>
/// Supplies a new IFC2X3 label value.
/// </summary>
internal sealed class LabelTypeFactory : IIfcTypeProvider {
	public IIfcType GetIfcType() {
		IIfcType result = new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3();
		return result;
	}
}
