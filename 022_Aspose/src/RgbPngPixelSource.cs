/*
 * Raw data source that uses the given partial loader and reports the Rgb24BppPng format.
 */
using Aspose.PSD;

internal sealed class RgbPngPixelSource : RawDataLoaderBase
{
	public RgbPngPixelSource(IPartialRawDataLoader loader)
	{
		rawDataLoader = loader;
		pixelDataFormat = PixelDataFormat.Rgb24BppPng;
	}
}
