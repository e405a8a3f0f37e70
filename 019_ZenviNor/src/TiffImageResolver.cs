/*
 * Resolves a canvas to a RasterCodec2: a RasterImage3 yields its pixel source, converted through
 * ToImage when that source is a RasterImage4. A MetafileImage recurses on its bounds, and any
 * other canvas throws NotImplementedException.
 */
using System;

internal static class TiffImageResolver
{
	public static RasterCodec2 ResolveRootImage(Canvas2 canvas)
	{
		RasterImage3 rasterImage = canvas as RasterImage3;
		if (rasterImage != null)
		{
			if (rasterImage.GetPixelSource() is RasterImage4)
			{
				return (rasterImage.GetPixelSource() as RasterImage4).ToImage();
			}
			return rasterImage.GetPixelSource();
		}

		MetafileImage metafile = canvas as MetafileImage;
		if (metafile != null)
		{
			return ResolveRootImage(metafile.GetBounds());
		}

		throw new NotImplementedException(ErrorReporter.Format(ResourceStrings2.GetString(-923575431)));
	}
}
