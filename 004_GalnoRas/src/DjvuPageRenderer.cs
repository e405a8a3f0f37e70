/*
 * Renders a DjVu page as a PNG data URI and takes that page's styles from the shared page
 * provider.
 */
using System.IO;
using SelneNo.ImageOptions;
using SelneNo.FileFormats.Djvu;

internal sealed class DjvuPageRenderer : ImagePageTemplate
{
	private readonly DjvuPageProvider pageProvider;

	private DjvuPageProvider GetPageProvider()
	{
		return pageProvider;
	}

	protected override string GetImageSource(int pageNumber)
	{
		string result;
		using (MemoryStream stream = new MemoryStream())
		{
			((SelneNo.Image)((object)((SelneNo.RasterCachedMultipageImage)GetPageProvider().bjxc()).Pages[pageNumber - 1] as DjvuPage)).Save(stream, new PngOptions());
			result = ImageDataUris.StreamToDataUri(stream, "png");
		}
		return result;
	}

	protected override PageInfo2 GetResponsiveStyles(int pageNumber)
	{
		return GetPageProvider().baco(pageNumber);
	}
}
