/*
 * Turns RGB pixels into four-byte inverted YCCK values through a two-profile colour transform
 * pipeline. The constructor loads two profiles in order. Each comes from its given stream or, when
 * that stream is rejected as an invalid format, from an embedded fallback. Both conversion methods
 * scale each pixel's R, G and B to 0..1 and run them through the pipeline to get four channels.
 * They turn the first three back into RGB as 255 minus each clamped channel, then derive Y, Cb and
 * Cr from that RGB. Y, Cb, Cr and the fourth channel are each stored as 255 minus the clamped
 * value.
 */
using System.IO;

internal sealed class CmykConverter3 : ColorConverterBase
{
    private readonly ColorTransformPipeline _settings;

    public CmykConverter3(IRenderOptions2 options, Stream pngStream, Stream tiffStream)
    {
        blml = options;
        blmm = ColorValue.GetYcckDefault();
        _settings = new ColorTransformPipeline();
        // Profiles are added in this order, first stream then second. A fallback replaces only the
        // stream whose read threw InvalidFormatException; any other exception propagates out of
        // the constructor.
        try
        {
            _settings.AddProfileFromStream(pngStream);
        }
        catch (InvalidFormatException)
        {
            _settings.AddProfileFromStream(EmbeddedSourceFactory.CreateSecondEmbeddedSource().Stream);
        }
        try
        {
            _settings.AddProfileFromStream(tiffStream);
        }
        catch (InvalidFormatException)
        {
            _settings.AddProfileFromStream(EmbeddedSourceFactory.CreateFirstEmbeddedSource().Stream);
        }
    }

    protected override void ConvertRgbToCmyk(byte[] rgb, byte[] cmyk)
    {
        int cmykIndex = 0;

        // Input must be whole RGB triplets. The caller's cmyk buffer must hold four bytes per
        // triplet, so a 6-byte rgb needs at least 8 bytes, or the indexing below throws.
        if (rgb.Length % 3 != 0)
        {
            throw new ArrayLengthException();
        }

        double[] fromColor = new double[3];
        double[] toColor = new double[4];
        for (int i = 0; i < rgb.Length; i += 3)
        {
            fromColor[0] = ((double)rgb[i]) / 255.0;
            fromColor[1] = ((double)rgb[i + 1]) / 255.0;
            fromColor[2] = ((double)rgb[i + 2]) / 255.0;

            _settings.Transform(fromColor, toColor);

            double c = toColor[0] * 255.0;
            double m = toColor[1] * 255.0;
            double y = toColor[2] * 255.0;
            double k = toColor[3] * 255.0;

            double r = 255.0 - Clamp(c, 0.0, 255.0);
            double g = 255.0 - Clamp(m, 0.0, 255.0);
            double blue = 255.0 - Clamp(y, 0.0, 255.0);

            // Example: if the pipeline returns all zeros, r=g=b=255, giving Y=255 and Cb=Cr=128.
            // The stored bytes are then 0, 127, 127 and 255, since the byte casts truncate.
            double yp = (r * 0.299 + g * 0.587 + blue * 0.114);
            double cb = (128.0 - 0.16874 * r - 0.33126 * g + 0.5 * blue);
            double cr = (128.0 + 0.5 * r - 0.41869 * g - 0.08131 * blue);

            cmyk[cmykIndex] = (byte)(255.0 - Clamp(yp, 0.0, 255.0));
            cmyk[cmykIndex + 1] = (byte)(255.0 - Clamp(cb, 0.0, 255.0));
            cmyk[cmykIndex + 2] = (byte)(255.0 - Clamp(cr, 0.0, 255.0));
            cmyk[cmykIndex + 3] = (byte)(255.0 - Clamp(k, 0.0, 255.0));

            cmykIndex = cmykIndex + 4;
        }
    }

    protected override byte[] ConvertToRgb(int[] argb)
    {
        int n = 0;
        byte[] cmyk = new byte[argb.Length * 4];

        double[] toColor = new double[4];
        for (int i = 0; i < argb.Length; i++)
        {
            // The top byte (alpha) is ignored; bits 16-23, 8-15 and 0-7 supply R, G and B.
            int color = argb[i];

            double[] fromColor = new double[3];
            fromColor[0] = ((byte)(color >> 16)) / 255.0;
            fromColor[1] = ((byte)(color >> 8)) / 255.0;
            fromColor[2] = ((byte)color) / 255.0;
            _settings.Transform(fromColor, toColor);

            double c = toColor[0] * 255.0;
            double m = toColor[1] * 255.0;
            double y = toColor[2] * 255.0;
            double k = toColor[3] * 255.0;
            double r = 255.0 - Clamp(c, 0.0, 255.0);
            double g = 255.0 - Clamp(m, 0.0, 255.0);
            double blue = 255.0 - Clamp(y, 0.0, 255.0);
            double yp = (r * 0.299 + g * 0.587 + blue * 0.114);
            double cb = (128.0 - 0.16874 * r - 0.33126 * g + 0.5 * blue);
            double cr = (128.0 + 0.5 * r - 0.41869 * g - 0.08131 * blue);

            cmyk[n] = (byte)(255.0 - Clamp(yp, 0.0, 255.0));
            cmyk[n + 1] = (byte)(255.0 - Clamp(cb, 0.0, 255.0));
            cmyk[n + 2] = (byte)(255.0 - Clamp(cr, 0.0, 255.0));
            cmyk[n + 3] = (byte)(255.0 - Clamp(k, 0.0, 255.0));

            n += 4;
        }

        return cmyk;
    }

    private static double Clamp(double value, double min, double max)
    {
        return value < min ? min : (value > max ? max : value);
    }
}
