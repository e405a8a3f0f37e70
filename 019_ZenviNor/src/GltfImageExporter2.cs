/*
 * Exports an image as glTF by writing its data straight to the stream. The options and any source
 * rectangle are accepted but not used in the save. Sizing reports the rasterization page size, and
 * units are meters.
 */
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.GLB;
using ZenviNor.ImageOptions;

internal sealed partial class GltfImageExporter2 : IImageExporter
{
	private void SaveImage(GltfImageBase image, Stream stream, GltfOptions options)
	{
		image.Data.SaveGltfImage(stream, null);
	}

	public void Export(Image imgBase, Stream stream, ImageOptionsBase options)
	{
		// Both casts throw InvalidCastException when the caller passes a different image type or
		// options type.
		SaveImage((GltfImageBase)imgBase, stream, (GltfOptions)options);
	}

	public void Export(Image imgBase, Stream stream, ImageOptionsBase options, Rectangle srcRect)
	{
		SaveImage((GltfImageBase)imgBase, stream, (GltfOptions)options);
	}

	public SizeF CalculateSize(PageSizingOptions pageSizing, Image image, CadRasterizationOptions rasterizationOptions, ImageOptionsBase options, int pageIndex, IRasterizer rasterizer, SizeF size)
	{
		return new SizeF(rasterizationOptions.PageWidth, rasterizationOptions.PageHeight);
	}

	public UnitType GetUnitType(ImageOptionsBase options)
	{
		return UnitType.Meter;
	}
}
