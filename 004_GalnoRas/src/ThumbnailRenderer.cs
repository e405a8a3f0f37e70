/*
 * Supplies a page template with a single image from the stored renderer, encoded as a PNG data
 * URI, and uses the renderer's page info as the page styles.
 */
using System.IO;

internal sealed class ThumbnailRenderer : ImagePageTemplate
{
	private readonly PageRenderer4 renderer;

	private PageRenderer4 GetRenderer()
	{
		return renderer;
	}

	/// <summary>
	/// pageNumber is not used, so every page gets the same image. The memory stream is disposed
	/// once the data URI has been built.
	/// </summary>
	protected override string GetImageSource(int pageNumber)
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			((SelneNo.Image)GetRenderer().GetImage()).Save(memoryStream, new SelneNo.ImageOptions.PngOptions());
			return ImageDataUris.StreamToDataUri(memoryStream, "png");
		}
	}

	/// <summary>
	/// Returns the same page info for every pageNumber.
	/// </summary>
	protected override PageInfo2 GetResponsiveStyles(int pageNumber)
	{
		return GetRenderer().GetPageInfo();
	}
}
