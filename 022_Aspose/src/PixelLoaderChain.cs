/*
 * Fans one partial ARGB32 pixel request out to several loaders, calling each in array order with
 * the same rectangle, buffer and points.
 */
using Aspose.PSD;

internal sealed class PixelLoaderChain : IPartialArgb32PixelLoader
{
	private readonly IPartialArgb32PixelLoader[] loaders;

	public PixelLoaderChain(IPartialArgb32PixelLoader[] loaders)
	{
		this.loaders = loaders;
	}

	public void Process(Rectangle rect, int[] argb32Data, Point destPoint, Point srcPoint)
	{
		foreach (var loader in this.loaders)
		{
			loader.Process(rect, argb32Data, destPoint, srcPoint);					
		}
	}
}
