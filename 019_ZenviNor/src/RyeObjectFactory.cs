/*
 * Provides a new RapidRenderEnvironment as the base object on each call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class RyeObjectFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new RapidRenderEnvironment();
	}
}
