/*
 * Provides base objects for a cache-object factory by returning a new CadBlockFlipAction on every
 * GetBaseObject call.
 */
using ZenviNor.FileFormats.Cad.CacheObjects;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;

internal sealed class FlipActionFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new CadBlockFlipAction();
	}
}
