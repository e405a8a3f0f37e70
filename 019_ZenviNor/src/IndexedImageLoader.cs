/*
 * Renders an image whose samples are one byte per pixel, read either as gray levels or as indices
 * into red, green and blue tables, and turns them into opaque 32-bit ARGB for a region filler.
 * RenderCore seeks the stream to state.GetCount(), checks formatCode, may wrap the filler in a
 * CachedPixelLoader and hands an IndexedPixelSink to the rasterizer's TransferRegion. The sink
 * receives byte blocks, inverts them for one color mode, converts them and passes the pixels on to
 * the filler it wraps.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed class IndexedImageLoader : ImageLoaderBase2
{
    protected override void RenderCore(DicomImage image, Rectangle rectangle, int flags, IRegionFiller filler)
    {
        Validate(rectangle, flags);
        stream.Position = state.GetCount();

        // Only codes 0 to 2 render; 3 reports an unsupported format and any other value an image
        // error, both before any wrapper is created.
        if (formatCode < 0 || formatCode > 2)
        {
            if (formatCode == 3)
            {
                throw new NotSupportedException(ResourceStrings2.GetString(-923660371));
            }

            throw new ImageException(ResourceStrings2.GetString(-923660330));
        }

        // The wrapper is used only when RasterCheck.IsSupported accepts the image; the finally
        // block disposes it even when TransferRegion throws, which also unregisters its context.
        IRegionFiller target = filler;
        if (RasterCheck.IsSupported(image))
        {
            target = new CachedPixelLoader(image, filler);
        }

        try
        {
            // The palette, trailer and extra arrays from the state serve as the red, green and
            // blue lookup tables, and the same sink is passed to TransferRegion in both sink
            // positions.
            IndexedPixelSink sink = new IndexedPixelSink(
                state.GetPalette(),
                state.GetTrailer(),
                state.GetExtra(),
                formatCode,
                state.GetTitle(),
                target);
            rasterizer.TransferRegion(rectangle, flags, sink, sink);
        }
        finally
        {
            if (target is CachedPixelLoader)
            {
                ((CachedPixelLoader)target).Dispose();
            }
        }
    }

    private sealed class IndexedPixelSink : IRegionFiller, IRenderOptions2, ILongConverter
    {
        private readonly byte[] m_red;
        private readonly byte[] m_green;
        private readonly byte[] m_blue;
        private readonly IRegionFiller m_inner;
        private readonly string m_colorMode;
        private readonly int m_formatCode;

        public IndexedPixelSink(byte[] red, byte[] green, byte[] blue, int formatCode, string colorMode, IRegionFiller inner)
        {
            m_red = red;
            m_green = green;
            m_blue = blue;
            m_inner = inner;
            m_colorMode = colorMode;
            m_formatCode = formatCode;
        }

        public void WritePixels(Rectangle rectangle, byte[] data, Point start, Point end)
        {
            if (data == null)
            {
                throw new ImageLoadException(ResourceStrings2.GetString(-923660295));
            }

            // When the color mode equals the title that the base class maps to code 0, each byte
            // is inverted in place, so 10 becomes 245; the caller's array is changed.
            if (m_colorMode == ResourceStrings2.GetString(-923661490))
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = (byte)(255 - data[i]);
                }
            }

            int[] pixels = ConvertToArgb(rectangle.Width, rectangle.Height, data);
            // The start and end passed in are ignored; the filler always gets the rectangle's
            // top-left and exclusive bottom-right, which is what CachedPixelLoader requires.
            m_inner.FillRegion(rectangle, pixels, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
        }

        public void WritePixels(Rectangle rectangle, byte[] data, Point start, Point end, EntityAppearance appearance)
        {
            WritePixels(rectangle, data, start, end);
        }

        public void FillRegion(Rectangle rectangle, int[] pixels, Point start, Point end)
        {
            m_inner.FillRegion(rectangle, pixels, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
        }

        public long GetBufferSize(long pixelCount)
        {
            // Four bytes per output pixel, plus the inner filler's own estimate when it offers
            // one; 100 pixels give 400 bytes plus that amount.
            long size = pixelCount * 4L;
            ILongConverter converter = m_inner as ILongConverter;
            if (converter != null)
            {
                size += converter.GetBufferSize(pixelCount);
            }

            return size;
        }

        private int[] ToGrayscale(int width, int height, byte[] data)
        {
            int[] pixels = new int[height * width];
            int index = 0;
            foreach (byte value in data)
            {
                // Each byte is copied into red, green and blue with full alpha, so 0x80 becomes
                // 0xFF808080.
                pixels[index] = unchecked((int)0xFF000000) | value << 16 | value << 8 | value;
                index++;
            }

            return pixels;
        }

        private int[] ToIndexed(int width, int height, byte[] data)
        {
            int[] pixels = new int[height * width];
            for (int i = 0; i < data.Length; i++)
            {
                // Each byte indexes all three tables; if byte 3 maps to 0x10, 0x20 and 0x30, the
                // pixel is 0xFF102030.
                pixels[i] = unchecked((int)0xFF000000) | m_red[data[i]] << 16 | m_green[data[i]] << 8 | m_blue[data[i]];
            }

            return pixels;
        }

        private int[] ConvertToArgb(int width, int height, byte[] data)
        {
            int[] pixels = null;
            // Codes 0 and 1 share the gray conversion; a code outside 0 to 3 leaves the result
            // null.
            switch (m_formatCode)
            {
                case 0:
                case 1:
                    pixels = ToGrayscale(width, height, data);
                    break;
                case 2:
                    pixels = ToIndexed(width, height, data);
                    break;
                case 3:
                    throw new NotSupportedException(ResourceStrings2.GetString(-923660371));
            }

            return pixels;
        }
    }
}
