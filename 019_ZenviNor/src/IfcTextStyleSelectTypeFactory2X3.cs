/*
 * Returns a fresh IfcTextStyleSelect2X3 type on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class IfcTextStyleSelectTypeFactory2X3 : IIfcTypeProvider {
	public IIfcType GetIfcType() {
		return new IfcTextStyleSelect2X3();
	}
}
