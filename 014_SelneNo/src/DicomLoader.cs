/// <summary>
/// Pixel loader whose ReadPixels hands each region read, together with this loader, the image, the
/// bounds, the index and the destination loader, to a shared script engine run over a resource
/// stream. The nested PlanarPixelLoader sits between a raw-byte producer and an ARGB consumer. It
/// interleaves planar bytes into RGB triples, converting YCbCr first when the color model is 0,
/// packs each triple into an opaque ARGB int and forwards the whole rectangle to the inner loader.
/// Its Scale adds its own buffer needs per pixel count to what the inner loader reports.
/// </summary>
internal sealed class DicomLoader : DicomPixelLoaderBase
{
    public DicomLoader(System.IO.Stream stream, SelneNo.FileFormats.Dicom.DicomImageInfo info, DicomImageBase image)
        : base(stream, info, image)
    {
    }

    /// <summary>
    /// The five values are packed in this fixed positional order and passed with the resource
    /// stream and an empty name to the shared engine; no pixel work happens in this method itself.
    /// </summary>
    protected override void ReadPixels(SelneNo.FileFormats.Dicom.DicomImage image, SelneNo.Rectangle bounds, int index, SelneNo.IPartialArgb32PixelLoader loader)
    {
        object[] arguments = new object[5];
        arguments[0] = this;
        arguments[1] = image;
        arguments[2] = bounds;
        arguments[3] = index;
        arguments[4] = loader;
        ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", arguments);
    }

    private sealed class PlanarPixelLoader : SelneNo.IPartialArgb32PixelLoader, SelneNo.IPartialRawDataLoader, IScaler
    {
        private readonly SelneNo.IPartialArgb32PixelLoader innerLoader;
        /// <summary>
        /// Planar configuration 1 means the bytes arrive as three separate planes that must be
        /// interleaved, and the color model then picks conversion (0) or plain interleaving; any
        /// other value passes the bytes through unchanged.
        /// </summary>
        private readonly int planarConfiguration;
        private readonly int colorModel;

        public PlanarPixelLoader(SelneNo.IPartialArgb32PixelLoader loader, int planar, int model)
        {
            innerLoader = loader;
            planarConfiguration = planar;
            colorModel = model;
        }

        /// <summary>
        /// ARGB input is forwarded unchanged, but start and end are replaced by the rectangle's
        /// top-left and bottom-right corners, so the inner loader always receives the whole
        /// rectangle.
        /// </summary>
        public void Process(SelneNo.Rectangle rectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
        {
            innerLoader.Process(rectangle, pixels, rectangle.Location, new SelneNo.Point(rectangle.Right, rectangle.Bottom));
        }

        /// <summary>
        /// Raw input must hold three bytes per pixel of the rectangle, either as three planes of
        /// Width*Height bytes each or as interleaved RGB triples; null input is rejected with
        /// ImageLoadException.
        /// </summary>
        public void Process(SelneNo.Rectangle rectangle, byte[] data, SelneNo.Point start, SelneNo.Point end)
        {
            if (data == null)
            {
                throw new SelneNo.CoreExceptions.ImageLoadException(StringTable.GetString(1523033567));
            }

            byte[] rgb;
            if (planarConfiguration == 1)
            {
                if (colorModel == 0)
                {
                    rgb = ConvertPlanarYbrToRgb(data, rectangle);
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
                throw new SelneNo.CoreExceptions.ImageException(StringTable.GetString(1523033544));
            }

            int[] pixels = ToArgb(rectangle.Width, rectangle.Height, rgb);
            innerLoader.Process(rectangle, pixels, rectangle.Location, new SelneNo.Point(rectangle.Right, rectangle.Bottom));
        }

        public void Process(SelneNo.Rectangle rectangle, byte[] data, SelneNo.Point start, SelneNo.Point end, SelneNo.LoadOptions options)
        {
            Process(rectangle, data, start, end);
        }

        /// <summary>
        /// Worked example: count 100 with planar data gives 300 for the interleaved copy plus 400
        /// for the ARGB array, 700 in all, plus whatever an IScaler inner loader adds; non-planar
        /// data gives 400 plus the inner amount.
        /// </summary>
        public long Scale(long count)
        {
            long result = planarConfiguration == 1 ? count * 3L : 0L;
            result += count * 4L;
            IScaler scaler = innerLoader as IScaler;
            if (scaler != null)
            {
                result += scaler.Scale(count);
            }

            return result;
        }

        private byte[] ConvertPlanarYbrToRgb(byte[] data, SelneNo.Rectangle rectangle)
        {
            int index;
            byte[] result;
            int target, luma, red, green, blue;
            int planeSize = rectangle.Width * rectangle.Height;
            int blueDifference, redDifference;
            // Offset 2*Width*Height, where the Cr plane begins; planeSize is where the Cb plane
            // begins.
            int secondPlaneEnd = planeSize + rectangle.Width * rectangle.Height;
            result = new byte[data.Length];
            target = 0;
            index = 0;
            while (index < result.Length / 3)
            {
                byte y = data[index];
                byte cb = data[index + planeSize];
                byte cr = data[index + secondPlaneEnd];
                luma = y - 16;
                blueDifference = cb - 128;
                redDifference = cr - 128;
                // Shifts bind looser than addition, so each whole sum is computed and then divided
                // by 256, the +128 rounding it; Y=235 with Cb=Cr=128 gives (298*219+128)>>8 = 255
                // on every channel, Y=16 gives 0, and out-of-range results are clamped below.
                red = 298 * luma + 409 * redDifference + 128 >> 8;
                green = 298 * luma - 100 * blueDifference - 208 * redDifference + 128 >> 8;
                blue = 298 * luma + 516 * blueDifference + 128 >> 8;
                byte redByte = (byte)(red < 0 ? 0 : red > 255 ? 255 : red);
                byte greenByte = (byte)(green < 0 ? 0 : green > 255 ? 255 : green);
                byte blueByte = (byte)(blue < 0 ? 0 : blue > 255 ? 255 : blue);
                result[target] = redByte;
                result[target + 1] = greenByte;
                result[target + 2] = blueByte;
                index++;
                target += 3;
            }

            return result;
        }

        /// <summary>
        /// Same plane layout as ConvertPlanarYbrToRgb, but bytes are copied as they are: pixel i
        /// takes data[i], data[planeSize+i] and data[secondPlaneEnd+i].
        /// </summary>
        private byte[] InterleavePlanes(byte[] data, SelneNo.Rectangle rectangle)
        {
            int target, index;
            byte[] result = new byte[data.Length];
            int planeSize = rectangle.Width * rectangle.Height;
            int secondPlaneEnd = planeSize + rectangle.Width * rectangle.Height;
            target = 0;
            for (index = 0; index < data.Length / 3; index++)
            {
                result[target++] = data[index];
                result[target++] = data[planeSize + index];
                result[target++] = data[secondPlaneEnd + index];
            }

            return result;
        }

        private int[] ToArgb(int width, int height, byte[] rgb)
        {
            int[] pixels = new int[width * height];
            int offset = 0;
            for (int i = 0; i < pixels.Length; i++)
            {
                // The top byte is forced to 0xFF, so every pixel is opaque, and bytes are read in
                // R, G, B order: the triple (10, 20, 30) becomes 0xFF0A141E.
                pixels[i] = -16777216 | rgb[offset] << 16 | rgb[offset + 1] << 8 | rgb[offset + 2];
                offset += 3;
            }

            return pixels;
        }
    }
}
