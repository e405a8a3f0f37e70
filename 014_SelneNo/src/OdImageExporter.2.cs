/*
 * Rasterizes OpenDocument images into a stream; other image types are rejected with an
 * ArgumentException.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using Aspose.Rendering;

internal sealed class OdImageExporter : IImageExporter
{
	public OdImageExporter()
	{
	}

	public void Export(Image a, Stream b, ImageOptionsBase c)
	{
		// Without an explicit area, the image's Bounds are used.
		Export(a, b, c, a.Bounds);
	}

	public void Export(Image a, Stream b, ImageOptionsBase c, Rectangle g)
	{
		OdImage odImage = a as OdImage;
		if (odImage != null)
		{
			GarmenixPage page = new OdPageRasterizer(odImage, ExportMode.Raster).RenderPage(c, g, odImage.dpjf());
			// The background is treated as transparent when the options' background colour is
			// empty.
			VectorRasterizationHelper.RenderToStream(a.doce(), a.doav, page, b, c, c.VectorRasterizationOptions.BackgroundColor.IsEmpty, a.dobu());
			return;
		}
		throw new ArgumentException(StringTable.GetString(1522705568));
	}
}
