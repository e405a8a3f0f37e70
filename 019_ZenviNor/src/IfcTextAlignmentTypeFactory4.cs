/*
 * Returns a fresh IfcTextAlignment4 type on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class IfcTextAlignmentTypeFactory4 : IIfcTypeProvider {
	public IIfcType GetIfcType() {
		return new IfcTextAlignment4();
	}
}
