/*
 * Returns a new IFC4 IfcInteger4 type value on every GetIfcType call, with nothing cached.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class IntegerTypeFactory2 : IIfcTypeProvider {
	public IIfcType GetIfcType() {
		IIfcType result = new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcInteger4();
		return result;
	}
}
