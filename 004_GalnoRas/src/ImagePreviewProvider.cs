/*
 * Serves one image as a page: the held image is saved as PNG into memory and returned as a data
 * URI, and the responsive styles come from the same holder.
 */
using System.IO;

sealed class ImagePreviewProvider : ImagePageTemplate
{
	readonly ImageHolder image;

	ImageHolder GetImage()
	{
		var result = image;
		return result;
	}

	/// <summary>
	/// pageNumber is not used, so every page gets the same image.
	/// </summary>
	protected override string GetImageSource(int pageNumber)
	{
		string result;
		using (var stream = new MemoryStream())
		{
			((SelneNo.Image)GetImage().bjxc()).Save(stream, new SelneNo.ImageOptions.PngOptions());
			result = ImageDataUris.StreamToDataUri(stream, "png");
		}

		return result;
	}

	protected override PageInfo2 GetResponsiveStyles(int pageNumber)
	{
		var result = GetImage().atkz();
		return result;
	}
}
