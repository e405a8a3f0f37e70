/*
 * Returns a new IFC4 IfcCurveOnSurface4 type value on every GetIfcType call, with nothing cached.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class CurveOnSurfaceTypeFactory : IIfcTypeProvider {
	public IIfcType GetIfcType() {
		IIfcType result = new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCurveOnSurface4();
		return result;
	}
}
