/*
 * Supplies a new CadTrace on each GetCadEntity call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class TraceEntityFactory : ICadEntityProvider
{
	public CadEntityBase GetCadEntity()
	{
		return new CadTrace();
	}
}
