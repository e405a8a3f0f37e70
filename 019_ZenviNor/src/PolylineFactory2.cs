/*
 * Supplies a new, empty CadPolylineBase each time an entity is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;

internal sealed class PolylineFactory2 : ICadEntityProvider
{
	public CadEntityBase GetCadEntity()
	{
		return new CadPolylineBase();
	}
}
