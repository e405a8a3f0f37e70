/*
 * Decodes a rectangle of image pixels into opaque 32-bit ARGB values for a region filler.
 * LoadPixels validates the request, may wrap the caller's filler in a CachedPixelLoader, and gives
 * a YuvToArgbWriter to the rasterizer. When the writer is handed a block of bytes, it interleaves
 * planar data, converting from YUV when the colour-space value is 0, then packs the bytes into
 * ints and forwards them to the filler.
 */
using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed class YuvImageDecoder : ImageLoaderBase2
{
    protected override void LoadPixels(DicomImage image, Rectangle rectangle, int pass, IRegionFiller filler)
    {
        Validate(rectangle, pass);
        IRegionFiller target = filler;
        if (RasterCheck.IsSupported(image))
        {
            target = new CachedPixelLoader(image, filler);
        }

        try
        {
            YuvToArgbWriter writer = new YuvToArgbWriter(target, eeft.dnog(), formatCode);
            rasterizer.dgdz(rectangle, pass, writer, writer);
        }
        finally
        {
            // Only the wrapper created here is disposed, even when decoding throws; the caller's
            // filler is left open.
            if (target is CachedPixelLoader cachedLoader)
            {
                cachedLoader.Dispose();
            }
        }
    }

    private sealed class YuvToArgbWriter : IRegionFiller, IRenderOptions2, ILongConverter
    {
        private readonly IRegionFiller filler;
        private readonly int planarConfiguration;
        private readonly int colorSpace;

        public YuvToArgbWriter(IRegionFiller filler, int planarConfiguration, int colorSpace)
        {
            this.filler = filler;
            this.planarConfiguration = planarConfiguration;
            this.colorSpace = colorSpace;
        }

        public void FillRegion(Rectangle rectangle, int[] pixels, Point start, Point end)
        {
            // The given start and end points are ignored, and the whole rectangle is always
            // forwarded.
            this.filler.FillRegion(rectangle, pixels, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
        }

        public void WritePlanarPixels(Rectangle rectangle, byte[] data, Point start, Point end)
        {
            if (data == null)
            {
                throw new ImageLoadException(ResourceStrings2.GetString(-923660295));
            }

            byte[] rgb;
            // With planarConfiguration 1 the bytes come as three whole planes that must be
            // interleaved; any other value means they are already interleaved RGB and are used as
            // they are.
            if (this.planarConfiguration == 1)
            {
                if (this.colorSpace == 0)
                {
                    rgb = ConvertYuvToRgb(data, rectangle);
                }
                else
                {
                    rgb = InterleavePlanes(data, rectangle);
                }
            }
            else
            {
                rgb = data;
            }

            if (rgb == null)
            {
                throw new ImageException(ResourceStrings2.GetString(-923660330));
            }

            int[] pixels = ToArgb(rectangle.Width, rectangle.Height, rgb);
            this.filler.FillRegion(rectangle, pixels, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
        }

        public void WritePixels(Rectangle rectangle, byte[] data, Point start, Point end, EntityAppearance appearance)
        {
            WritePlanarPixels(rectangle, data, start, end);
        }

        /// <summary>
        /// Value 100 with planarConfiguration 1 gives 300 + 400 = 700, plus the inner filler's
        /// figure; with any other value it gives 400.
        /// </summary>
        public long Convert(long value)
        {
            long size = this.planarConfiguration == 1 ? value * 3L : 0L;
            size += value * 4L;
            ILongConverter inner = this.filler as ILongConverter;
            if (inner != null)
            {
                size += inner.Convert(value);
            }

            return size;
        }

        private byte[] ConvertYuvToRgb(byte[] data, Rectangle rectangle)
        {
            // Planes sit back to back: Y from 0, U from width*height, V from twice that. A 2x2
            // region has 12 bytes, uOffset 4 and vOffset 8, and the loop runs 4 times.
            int uOffset = rectangle.Width * rectangle.Height;
            int vOffset = uOffset + rectangle.Width * rectangle.Height;
            byte[] result = new byte[data.Length];
            int target = 0;
            for (int index = 0; index < result.Length / 3; index++)
            {
                int y = data[index] - 16;
                int u = data[index + uOffset] - 128;
                int v = data[index + vOffset] - 128;
                // Fixed point: adding 128 rounds before the shift divides by 256. Y 16 with U and
                // V at 128 gives 0 in every channel, and Y 235 gives (298*219+128)>>8 = 255.
                int red = 298 * y + 409 * v + 128 >> 8;
                int green = 298 * y - 100 * u - 208 * v + 128 >> 8;
                int blue = 298 * y + 516 * u + 128 >> 8;
                result[target] = Clamp(red);
                result[target + 1] = Clamp(green);
                result[target + 2] = Clamp(blue);
                target += 3;
            }

            return result;
        }

        private static byte Clamp(int value)
        {
            // The formulas can leave 0..255, and without clamping the narrowing cast would wrap,
            // turning 256 into 0.
            return (byte)(value < 0 ? 0 : value > 255 ? 255 : value);
        }

        private byte[] InterleavePlanes(byte[] data, Rectangle rectangle)
        {
            byte[] result = new byte[data.Length];
            int secondPlane = rectangle.Width * rectangle.Height;
            int thirdPlane = secondPlane + rectangle.Width * rectangle.Height;
            int target = 0;
            // For 2x2 data, pixel 0 takes bytes 0, 4 and 8.
            for (int index = 0; index < data.Length / 3; index++)
            {
                result[target++] = data[index];
                result[target++] = data[secondPlane + index];
                result[target++] = data[thirdPlane + index];
            }

            return result;
        }

        private int[] ToArgb(int width, int height, byte[] rgb)
        {
            int[] pixels = new int[width * height];
            int source = 0;
            for (int index = 0; index < pixels.Length; index++)
            {
                // Alpha is forced to 0xFF, and R, G and B fill bits 16, 8 and 0, so (255, 0, 0)
                // gives 0xFFFF0000. rgb needs at least 3*width*height bytes, or indexing throws
                // IndexOutOfRangeException.
                pixels[index] = unchecked((int)0xFF000000) | rgb[source] << 16 | rgb[source + 1] << 8 | rgb[source + 2];
                source += 3;
            }

            return pixels;
        }
    }
}
