/*
 * Converts three-channel 8-bit pixel data into packed ARGB integers for a downstream loader.
 * DecodePixels hands the work to a routine obtained from Resources. The nested YuvPixelLoader
 * receives byte tiles and reorders planar data, converting YCbCr to RGB when colorSpace is 0. It
 * then packs each pixel with full alpha and forwards the integer tile to the wrapped loader, and
 * Normalize reports the extra working size this wrapping adds.
 */
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Dicom;

internal sealed class DicomImageLoader3 : DicomPixelLoader
{
    protected override void DecodePixels(DicomImage image, Rectangle bounds, int frameIndex, IPartialArgb32PixelLoader loader)
    {
        // Passes this instance and all four arguments, boxed in an object array, together with the
        // opened resource and a fixed string, to a method on an object obtained from Resources.
        Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxyk(Resources.OpenResource(), "&2Q.#1,CVE", new object[] { this, image, bounds, frameIndex, loader });
    }
    private sealed class YuvPixelLoader : IPartialArgb32PixelLoader, IPartialRawDataLoader, INormalizer
    {
        private readonly IPartialArgb32PixelLoader loader;
        /// <summary>
        /// 1 means the tile holds three whole planes one after another; any other value is treated
        /// as already interleaved at three bytes per pixel.
        /// </summary>
        private readonly int planarConfiguration;
        /// <summary>
        /// Only read for planar data: 0 selects the YCbCr-to-RGB conversion and anything else
        /// selects plain interleaving.
        /// </summary>
        private readonly int colorSpace;
        public YuvPixelLoader(IPartialArgb32PixelLoader loader, int planarConfiguration, int colorSpace)
        {
            this.loader = loader;
            this.planarConfiguration = planarConfiguration;
            this.colorSpace = colorSpace;
        }
        public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
        {
            // The start and end points are ignored; the whole rectangle is forwarded, from its
            // top-left corner to its right and bottom edges.
            loader.Process(rectangle, pixels, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
        }
        public void Process(Rectangle rectangle, byte[] data, Point start, Point end)
        {
            if (data == null)
            {
                throw new ImageLoadException(StringDecoder.DecodeString(312670524));
            }
            byte[] bytes;
            if (planarConfiguration == 1)
            {
                if (colorSpace == 0)
                {
                    bytes = ConvertYbrPlanes(data, rectangle);
                }
                else
                {
                    bytes = InterleavePlanes(data, rectangle);
                }
            }
            else
            {
                // Non-planar data gets no colour conversion and must already hold R, G, B bytes
                // per pixel.
                bytes = data;
            }
            if (bytes == null)
            {
                throw new ImageException(StringDecoder.DecodeString(312670411));
            }
            int[] argb32Pixel = ToArgb(rectangle.Width, rectangle.Height, bytes);
            loader.Process(rectangle, argb32Pixel, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
        }
        public void Process(Rectangle rectangle, byte[] data, Point start, Point end, LoadOptions loadOptions)
        {
            Process(rectangle, data, start, end);
        }
        public long Normalize(long count)
        {
            // A planar tile needs a reordered copy (3 per unit of count) and every tile needs the
            // ARGB array (4 per unit). For example, count 100 with planar data gives 300 + 400 =
            // 700 before the wrapped loader's own figure is added.
            long size = planarConfiguration == 1 ? count * 3 : 0;
            size += count * 4;
            if (loader is INormalizer normalizer)
            {
                size += normalizer.Normalize(count);
            }
            return size;
        }

        private byte[] ConvertYbrPlanes(byte[] data, Rectangle rectangle)
        {
            // Each plane is width*height bytes: Y starts at 0, Cb one plane in and Cr two planes
            // in.
            int cbOffset = rectangle.Width * rectangle.Height;
            int crOffset = cbOffset + rectangle.Width * rectangle.Height;
            byte[] output = new byte[data.Length];
            int outIndex = 0;
            for (int i = 0; i < output.Length / 3; i++)
            {
                byte y = data[i];
                byte cb = data[i + cbOffset];
                byte cr = data[i + crOffset];
                int luma = y - 16;
                int blueDiff = cb - 128;
                int redDiff = cr - 128;
                // Fixed-point BT.601 studio-range conversion, scaled by 256 with +128 for
                // rounding. For example, Y=235 and Cb=Cr=128 give (298*219+128)>>8 = 255 on every
                // channel, while Y=16 gives 0. Results outside 0..255 are clamped below.
                int rint = (298 * luma + 409 * redDiff + 128) >> 8;
                int gint = (298 * luma - 100 * blueDiff - 208 * redDiff + 128) >> 8;
                int bint = (298 * luma + 516 * blueDiff + 128) >> 8;
                byte r = (byte)(rint < 0 ? 0 : rint > 255 ? 255 : rint);
                byte g = (byte)(gint < 0 ? 0 : gint > 255 ? 255 : gint);
                byte bl = (byte)(bint < 0 ? 0 : bint > 255 ? 255 : bint);
                output[outIndex] = r;
                output[outIndex + 1] = g;
                output[outIndex + 2] = bl;
                outIndex += 3;
            }
            return output;
        }
        private byte[] InterleavePlanes(byte[] data, Rectangle rectangle)
        {
            byte[] output = new byte[data.Length];
            int secondOffset = rectangle.Width * rectangle.Height;
            int thirdOffset = secondOffset + rectangle.Width * rectangle.Height;
            int outIndex = 0;
            // Same plane layout as the YCbCr path but with no colour change: pixel s takes one
            // byte from each of the three planes, in order.
            for (int s = 0; s < data.Length / 3; s++)
            {
                output[outIndex++] = data[s];
                output[outIndex++] = data[secondOffset + s];
                output[outIndex++] = data[thirdOffset + s];
            }
            return output;
        }
        private int[] ToArgb(int width, int height, byte[] rgb)
        {
            int[] output = new int[width * height];
            int j = 0;
            for (int i = 0; i < output.Length; i++)
            {
                // Alpha is forced to 0xFF, so bytes 0x12, 0x34, 0x56 pack to 0xFF123456. rgb must
                // hold at least 3*width*height bytes.
                output[i] = (int)((0xffu << 24) | ((rgb[j] << 16) | (rgb[j + 1] << 8) | rgb[j + 2]));
                j += 3;
            }
            return output;
        }
    }
}
