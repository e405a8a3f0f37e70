using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Creates IFC4 surface or face surface select values.
/// </summary>
internal sealed class SurfaceFaceSurfaceTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcSurfaceOrFaceSurface4();
	}
}
