/*
 * Turns a rectangular region of a raster image into bytes of a requested pixel format, and runs an
 * exporter into a fresh memory stream. ToBytes loads the region as ARGB32 ints, packs them into
 * 24-bit RGB bytes, then passes that buffer through a row converter built for the target format.
 * ExportToStream bundles exporter, image, options and bounds into a context whose Export method
 * runs as a callback. If the image sits in a multipage container, that container's page-exporting
 * action is cleared while the callback runs and is restored afterwards.
 */
using System.IO;
using SelneNo;

internal static class ImageExportHelper
{
    public static byte[] ToBytes(RasterImage image, Rectangle bounds, PixelDataFormat format)
    {
        // Alpha is dropped at this step, so the target format only ever receives red, green and
        // blue.
        byte[] rgbData = ConvertToRgb24(image.LoadArgb32Pixels(bounds));
        return ConvertFormat(image, bounds, format, rgbData);
    }

    public static MemoryStream ExportToStream(RasterImage image, IImageExporter exporter, ImageOptionsBase options, Rectangle bounds)
    {
        ExportContext context = new ExportContext();
        context.Exporter = exporter;
        context.Image = image;
        context.Options = options;
        context.Bounds = bounds;
        context.Output = new MemoryStream();
        RunWithoutPageAction(context.Image, new FrameCallback(context.Export));
        return context.Output;
    }

    /// <summary>
    /// Without a multipage container the callback runs directly; otherwise the overload below wraps
    /// it.
    /// </summary>
    private static void RunWithoutPageAction(RasterImage image, FrameCallback callback)
    {
        IMultipageImage multipage;
        IMultipageImage container = image.Container as IMultipageImage;
        while (true)
        {
            multipage = container;
            if (multipage == null)
            {
                callback.Invoke();
                return;
            }

            break;
        }

        RunWithoutPageAction(multipage, callback);
    }

    private static void RunWithoutPageAction(IMultipageImage multipage, FrameCallback callback)
    {
        // The finally block puts a cleared action back even if the export throws.
        PageExportingAction action = multipage.PageExportingAction;
        if (action != null)
        {
            multipage.PageExportingAction = null;
        }

        try
        {
            callback.Invoke();
        }
        finally
        {
            if (action != null)
            {
                multipage.PageExportingAction = action;
            }
        }
    }

    private static byte[] ConvertToRgb24(int[] pixels)
    {
        int index;
        byte[] result;
        int offset, pixel;
        int bytesPerPixel = GetBytesPerPixel(PixelDataFormat.Rgb24Bpp);
        result = new byte[pixels.Length*bytesPerPixel];
        for (index = 0; index < pixels.Length; index++)
        {
            // With three bytes per pixel, e.g. pixel 0x80112233 at index 2 writes 0x11, 0x22 and
            // 0x33 at offsets 6, 7 and 8, and alpha 0x80 is discarded.
            offset = index*bytesPerPixel;
            pixel = pixels[index];
            result[offset] = (byte)(pixel >> 16);
            result[offset + 1] = (byte)(pixel >> 8);
            result[offset + 2] = (byte)pixel;
        }

        return result;
    }

    private static byte[] ConvertFormat(RasterImage image, Rectangle bounds, PixelDataFormat format, byte[] rgbData)
    {
        // Sized for exactly the bounds in the target format; both buffers are read and written
        // from offset 0.
        byte[] result = new byte[bounds.Width*bounds.Height*GetBytesPerPixel(format)];
        CreateConverter(image, bounds, format).ReadRegion(bounds, rgbData, 0, result, 0);
        return result;
    }

    private static PixelRowConverter3 CreateConverter(RasterImage image, Rectangle bounds, PixelDataFormat format)
    {
        int width = bounds.Width;
        int height = bounds.Height;
        // One row of packed RGB bytes, matching the buffer ConvertToRgb24 built for the same
        // bounds.
        int sourceStride = bounds.Width*GetBytesPerPixel(PixelDataFormat.Rgb24Bpp);
        IColorPalette sourcePalette = null;
        PixelDataFormat sourceFormat = PixelDataFormat.Rgb24Bpp;
        Rectangle sourceBounds = bounds;
        IColorPalette destPalette = null;
        PixelDataFormat destFormat = format;
        int destWidth = bounds.Width;
        PixelDataFormat strideFormat = format;
        // No palette is used on either side; the image supplies the conversion context and
        // progress handler.
        PixelRowConverter3 converter = PixelConverterFactory.CreateRowConverter(width, height, sourceStride, sourcePalette, sourceFormat, sourceBounds, destPalette, destFormat, destWidth*GetBytesPerPixel(strideFormat), DitheringMethods.PaletteIgnore, null, null, 0, image.GetConversionContext(), image.GetProgressEventHandler());
        return converter;
    }

    private static int GetBytesPerPixel(PixelDataFormat format)
    {
        PixelDataFormat pixelFormat = format;
        // Integer division: 24 bits gives 3, 32 gives 4, and formats under 8 bits give 0.
        int bytes = pixelFormat.BitsPerPixel/8;
        return bytes;
    }

    private sealed class ExportContext
    {
        public IImageExporter Exporter;
        public RasterImage Image;
        public MemoryStream Output;
        public ImageOptionsBase Options;
        public Rectangle Bounds;

        internal void Export()
        {
            var context = this;
            context.Exporter.Export(context.Image, context.Output, Options, Bounds);
        }
    }
}
