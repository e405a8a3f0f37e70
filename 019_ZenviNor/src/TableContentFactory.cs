/*
 * Supplies a new, empty CadTableContent each time a base object is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class TableContentFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new CadTableContent();
	}
}
