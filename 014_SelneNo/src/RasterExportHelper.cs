/*
 * Offers two raster jobs. GetRasterBytes loads ARGB pixels for a rectangle, packs them into 24-bit
 * RGB and converts that buffer to the requested format. ExportToStream runs an exporter into a new
 * MemoryStream. While the export runs, the page-exporting callback of a multipage container is
 * detached. ExportContext holds the arguments so the export can be passed as a parameterless
 * handler.
 */
using System;
using System.IO;
using SelneNo;

internal static class RasterExportHelper
{
	public static byte[] GetRasterBytes(RasterImage image, Rectangle rectangle, PixelDataFormat format)
	{
		byte[] rgbBytes = RasterExportHelper.ToRgb24Bytes(image.LoadArgb32Pixels(rectangle));
		return RasterExportHelper.ConvertPixels(image, rectangle, format, rgbBytes);
	}

	public static MemoryStream ExportToStream(RasterImage image, IImageExporter exporter, ImageOptionsBase options, Rectangle bounds)
	{
		RasterExportHelper.ExportContext context = new RasterExportHelper.ExportContext();
		context.exporter = exporter;
		context.image = image;
		context.options = options;
		context.bounds = bounds;
		context.stream = new MemoryStream();
		RasterExportHelper.RunWithoutPageExporting(context.image, new IStartHandler(context.ExportImage));
		// The stream is returned undisposed, and the caller owns it.
		return context.stream;
	}

	private static void RunWithoutPageExporting(RasterImage image, IStartHandler action)
	{
		IMultipageImage multipageImage = image.Container as IMultipageImage;
		// An image without a multipage container is exported directly.
		if (multipageImage == null)
		{
			action.Invoke();
			return;
		}
		RasterExportHelper.RunWithoutPageExporting(multipageImage, action);
	}

	/// <summary>
	/// The page-exporting callback is cleared during the export and put back afterwards, also when
	/// the export throws.
	/// </summary>
	private static void RunWithoutPageExporting(IMultipageImage image, IStartHandler action)
	{
		PageExportingAction pageExportingAction = image.PageExportingAction;
		if (pageExportingAction != null)
		{
			// A null callback is left alone, so nothing is restored for it afterwards.
			image.PageExportingAction = null;
		}
		try
		{
			action.Invoke();
		}
		finally
		{
			if (pageExportingAction != null)
			{
				image.PageExportingAction = pageExportingAction;
			}
		}
	}

	private static byte[] ToRgb24Bytes(int[] pixels)
	{
		int bytesPerPixel = RasterExportHelper.GetBytesPerPixel(PixelDataFormat.Rgb24Bpp);
		byte[] array = new byte[pixels.Length * bytesPerPixel];
		for (int i = 0; i < pixels.Length; i++)
		{
			int offset = i * bytesPerPixel;
			int pixel = pixels[i];
			// Alpha is dropped, and red, green and blue are written in that order, so 0xFF102030
			// becomes 10 20 30.
			array[offset] = (byte)(pixel >> 16);
			array[offset + 1] = (byte)(pixel >> 8);
			array[offset + 2] = (byte)pixel;
		}
		return array;
	}

	private static byte[] ConvertPixels(RasterImage image, Rectangle rectangle, PixelDataFormat format, byte[] rgbBytes)
	{
		// Output is packed with no row padding, so a 10 by 5 rectangle in a 32-bit format needs
		// 200 bytes.
		byte[] array = new byte[rectangle.Width * rectangle.Height * RasterExportHelper.GetBytesPerPixel(format)];
		RasterExportHelper.CreateConverter(image, rectangle, format).Convert(rectangle, rgbBytes, 0, array, 0);
		return array;
	}

	private static PixelConverter2 CreateConverter(RasterImage image, Rectangle rectangle, PixelDataFormat format)
	{
		// Both sides use a stride of width times bytes per pixel, with no palettes and no
		// dithering, which matches the packed buffers above.
		return PixelConverterRegistry.CreateConverter(rectangle.Width, rectangle.Height, rectangle.Width * RasterExportHelper.GetBytesPerPixel(PixelDataFormat.Rgb24Bpp), (IColorPalette)null, PixelDataFormat.Rgb24Bpp, rectangle, (IColorPalette)null, format, rectangle.Width * RasterExportHelper.GetBytesPerPixel(format), DitheringMethods.PaletteIgnore, (IIndexedColorConverter)null, (IColorConverter)null, 0, image.GetSyncRoot(), image.GetProcessingOptions());
	}

	private static int GetBytesPerPixel(PixelDataFormat format)
	{
		// Uses integer division, so 24 bits give 3 and 32 bits give 4.
		return format.BitsPerPixel / 8;
	}

	private sealed class ExportContext
	{
		internal void ExportImage()
		{
			this.exporter.Export(this.image, this.stream, this.options, this.bounds);
		}

		public IImageExporter exporter;

		public RasterImage image;

		public MemoryStream stream;

		public ImageOptionsBase options;

		public Rectangle bounds;
	}
}
