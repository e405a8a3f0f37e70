/*
 * Provides a new, empty CadInsertObject each time an insert entity is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class InsertEntityFactory : ICadEntityProvider
{
	public CadEntityBase GetCadEntity()
	{
		return new CadInsertObject();
	}
}
