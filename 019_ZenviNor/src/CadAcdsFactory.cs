/*
 * Returns a new CadAcdsData on every call as the provider's CadBaseAcds.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadAcdsFactory : IAcdsProvider
{
	public CadBaseAcds GetAcds()
	{
		return new CadAcdsData();
	}
}
