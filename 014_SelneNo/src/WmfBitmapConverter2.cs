/*
 * Turns a raster image region into a WMF device-independent bitmap. Its CachedImage holds the
 * region exported as BMP and converted to 24 bits per pixel.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;

internal static class WmfBitmapConverter2
{
	public static WmfDeviceIndependentBitmap ToDeviceIndependentBitmap(RasterImage image)
	{
		// Uses the image's own bounds, so the whole image is converted.
		return ToDeviceIndependentBitmap(image, (RectangleF)image.Bounds);
	}

	public static WmfDeviceIndependentBitmap ToDeviceIndependentBitmap(Image image, RectangleF bounds)
	{
		RasterImage rasterImage = image as RasterImage;
		// Only raster images can be exported; others throw NotSupportedException.
		if (rasterImage == null)
		{
			throw new NotSupportedException(StringTable.GetString(1522681300));
		}
		// Bounds are truncated to whole pixels, so 10.7 becomes 10.
		Rectangle rectangle = new Rectangle((int)bounds.X, (int)bounds.Y, (int)bounds.Width, (int)bounds.Height);
		WmfDeviceIndependentBitmap bitmap = new WmfDeviceIndependentBitmap();
		using (MemoryStream source = ImageExport.ToMemoryStream(rasterImage, rectangle, System.Drawing.Imaging.ImageFormat.Bmp))
		{
			// Rewinds the exported stream so the conversion reads it from the start.
			source.Position = 0L;
			using (MemoryStream converted = new MemoryStream((int)source.Length))
			{
				ImageExport.ConvertStreamPixelFormat(source, converted, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
				bitmap.CachedImage = converted.ToArray();
			}
		}
		return bitmap;
	}
}
