using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class PointMarkerSymbolFactory2X3 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		// Returns a new, unshared entity on every call.
		return new IfcPreDefinedPointMarkerSymbol2X3();
	}
}
