/*
 * Image loader that passes the image context, stream, color palette and load options straight to
 * ImageLoaderBase.
 */
using Aspose.PSD;
internal sealed class PalettedImageLoader : ImageLoaderBase
{
	public PalettedImageLoader(ImageContext image, StreamContainer streamContainer, IColorPalette palette, LoadOptions loadOptions) : base(image, streamContainer, palette, loadOptions)
	{
	}
}
