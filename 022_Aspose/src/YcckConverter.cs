/*
 * Converts RGB pixels to four-byte inverted YCCK through a ColorTransform. The constructor loads a
 * source profile and then a target profile, using an embedded stream for either one that fails
 * with CodecException5. Both conversion methods turn each RGB pixel into CMYK with the transform
 * and then into YCbCr using the JPEG coefficients. They invert every output byte, including K.
 */
using System.IO;
using Aspose.PSD;

internal sealed class YcckConverter : JpegPixelLoader
{
    private readonly ColorTransform colorTransform;

    public YcckConverter(IPartialRawDataLoader loader, Stream sourceProfile, Stream targetProfile)
:
  base()
{
        this.rawLoader = loader;
        this.pixelFormat = PixelDataFormat.Ycck;
        this.colorTransform = new ColorTransform();
        // Profiles are loaded in a fixed order, source first and target second. Each fallback
        // replaces only the profile whose stream failed.
        try
        {
            this.colorTransform.LoadProfileStream(sourceProfile);
        }
        catch (CodecException5)
        {
            this.colorTransform.LoadProfileStream(EmbeddedResourceSources.CreateAltStreamSource().Stream);
        }
        try
        {
            this.colorTransform.LoadProfileStream(targetProfile);
        }
        catch (CodecException5)
        {
            this.colorTransform.LoadProfileStream(EmbeddedResourceSources.CreateStreamSource().Stream);
        }
    }

    protected override void ConvertBytes(byte[] source, byte[] target)
    {
        int index = 0;
        // Input must be whole RGB triples, and target must hold four bytes for every three source
        // bytes.
        if (source.Length % 3 != 0)
            throw new ImageDecodeException2();
        double[] rgb = new double[3];
        double[] cmyk = new double[4];
        for (int sourceIndex = 0; sourceIndex < source.Length; sourceIndex += 3)
        {
            rgb[0] = source[sourceIndex] / 255d;
            rgb[1] = source[sourceIndex + 1] / 255d;
            rgb[2] = source[sourceIndex + 2] / 255d;
            this.colorTransform.TransformDoubles(rgb, cmyk);
            double c = cmyk[0] * 255d;
            double m = cmyk[1] * 255d;
            double y = cmyk[2] * 255d;
            double k = cmyk[3] * 255d;
            // Inverting the clamped C, M and Y values gives an RGB estimate that the YCbCr
            // formulas below take as input.
            double red = 255d - Clamp(c, 0d, 255d);
            double green = 255d - Clamp(m, 0d, 255d);
            double blue = 255d - Clamp(y, 0d, 255d);
            double luma = red * 0.299 + green * 0.587 + blue * 0.114;
            // Worked example: when C, M, Y and K are all 0, RGB is 255, 255, 255, luma is 255 and
            // both chroma values are 128, so the bytes written are 0, 127, 127, 255.
            double chromaBlue = 128d - 0.16874 * red - 0.33126 * green + 0.5 * blue;
            double chromaRed = 128d + 0.5 * red - 0.41869 * green - 0.08131 * blue;
            // Clamping keeps the cast within byte range. The cast drops any fraction, so 127.9
            // becomes 127.
            target[index] = (byte)(255d - Clamp(luma, 0d, 255d));
            target[index + 1] = (byte)(255d - Clamp(chromaBlue, 0d, 255d));
            target[index + 2] = (byte)(255d - Clamp(chromaRed, 0d, 255d));
            target[index + 3] = (byte)(255d - Clamp(k, 0d, 255d));
            index += 4;
        }
    }

    /// <summary>
    /// Does the same per-pixel conversion as ConvertBytes, but reads RGB from packed ints, ignores
    /// alpha and returns a new array with four bytes per pixel.
    /// </summary>
    protected override byte[] ConvertArgb(int[] pixels)
    {
        int index = 0;
        byte[] result = new byte[pixels.Length * 4];
        double[] cmyk = new double[4];
        for (int pixelIndex = 0; pixelIndex < pixels.Length; ++pixelIndex)
        {
            int pixel = pixels[pixelIndex];
            double[] rgb = new double[3];
            rgb[0] = (byte)(pixel >> 16) / 255d;
            rgb[1] = (byte)(pixel >> 8) / 255d;
            rgb[2] = (byte)pixel / 255d;
            this.colorTransform.TransformDoubles(rgb, cmyk);
            double c = cmyk[0] * 255d;
            double m = cmyk[1] * 255d;
            double y = cmyk[2] * 255d;
            double k = cmyk[3] * 255d;
            double red = 255d - Clamp(c, 0d, 255d);
            double green = 255d - Clamp(m, 0d, 255d);
            double blue = 255d - Clamp(y, 0d, 255d);
            double luma = red * 0.299 + green * 0.587 + blue * 0.114;
            double chromaBlue = 128d - 0.16874 * red - 0.33126 * green + 0.5 * blue;
            double chromaRed = 128d + 0.5 * red - 0.41869 * green - 0.08131 * blue;
            result[index] = (byte)(255d - Clamp(luma, 0d, 255d));
            result[index + 1] = (byte)(255d - Clamp(chromaBlue, 0d, 255d));
            result[index + 2] = (byte)(255d - Clamp(chromaRed, 0d, 255d));
            result[index + 3] = (byte)(255d - Clamp(k, 0d, 255d));
            index += 4;
        }
        return result;
    }

    private static double Clamp(double value, double min, double max)
    {
        return value < min ? min : (value > max ? max : value);
    }
}
