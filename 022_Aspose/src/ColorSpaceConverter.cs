/*
 * Blends and converts 8-bit sRGB colors. Each Blend method decodes both colors into a working
 * space and interpolates by ratio, so 0 gives the first color and 1 the second. It then encodes
 * the result back, clamping it to 0..255. The working space is Oklab, linear light, squared
 * values, or premultiplied values. ToOklab and FromOklab are inverse steps through the four Oklab
 * matrices. All paths share the private sRGB transfer functions.
 */
using System;

internal static class ColorSpaceConverter
{
    /// <summary>
    /// Oklab's first step: linear sRGB to LMS cone responses.
    /// </summary>
    private static readonly double[,] rgbToLms =
    new double[3, 3] { { 0.4122214708, 0.5363325363, 0.0514459929}, {0.2119034982, 0.6806995451, 0.1073969566}, {0.0883024619, 0.2817188376, 0.6299787005} };

    /// <summary>
    /// Turns cube-rooted LMS into Lightness, GreenRed and BlueYellow.
    /// </summary>
    private static readonly double[,] lmsToLab =
    new double[3, 3] { { 0.2104542553, 0.7936177850, -0.0040720468 }, { 1.9779984951, -2.4285922050, 0.4505937099}, {0.0259040371, 0.7827717662, -0.8086757660} };

    /// <summary>
    /// Inverse of lmsToLab. Its first column is all 1, so Lightness adds equally to each cone
    /// value.
    /// </summary>
    private static readonly double[,] labToLms =
    new double[3, 3] { { 1, 0.3963377774, 0.2158037573 }, { 1, -0.1055613458, -0.0638541728 }, {1, -0.0894841775, -1.2914855480} };

    /// <summary>
    /// Inverse of rgbToLms, giving linear sRGB back from LMS.
    /// </summary>
    private static readonly double[,] lmsToRgb =
    new double[3, 3] { { 4.0767416621, -3.3077115913, 0.2309699292 }, { -1.2684380046, 2.6097574011, -0.3413193965 }, {-0.0041960863, -0.7034186147, 1.7076147010} };

    /// <summary>
    /// ratio is not clamped here, so values outside 0..1 extrapolate. FromOklab then clamps each
    /// channel of the result.
    /// </summary>
    internal static void BlendOklab(byte red1, byte green1, byte blue1, byte red2, byte green2, byte blue2, double ratio, out int red,
        out int green, out int blue)
    {
        OklabColor la = ToOklab(red1, green1, blue1);
        OklabColor lb = ToOklab(red2, green2, blue2);

        OklabColor lr;
        lr.Lightness = la.Lightness + (lb.Lightness - la.Lightness) * ratio; // linear interpolation
        lr.GreenRed = la.GreenRed + (lb.GreenRed - la.GreenRed) * ratio; // linear interpolation
        lr.BlueYellow = la.BlueYellow + (lb.BlueYellow - la.BlueYellow) * ratio; // linear interpolation

        FromOklab(lr, out red, out green, out blue);
    }

    /// <summary>
    /// Interpolates in linear light. For black and white at 0.5, the linear mean is 0.5, which
    /// encodes to about 0.7354 and gives 188 rather than 128.
    /// </summary>
    internal static void BlendLinearRgb(byte red1, byte green1, byte blue1, byte red2, byte green2, byte blue2, double ratio, out int red,
        out int green, out int blue)
    {
        double alpha = ColorMath.ClampUnit(ratio);
        double an = inverseSrgbTransferFunction(red1 / 255.0);
        double bn = inverseSrgbTransferFunction(green1 / 255.0);
        double cn = inverseSrgbTransferFunction(blue1 / 255.0);
        double gn = inverseSrgbTransferFunction(red2 / 255.0);
        double kn = inverseSrgbTransferFunction(green2 / 255.0);
        double ln = inverseSrgbTransferFunction(blue2 / 255.0);

        double rn = an + (gn - an) * alpha;
        double gbn = bn + (kn - bn) * alpha;
        double bbn = cn + (ln - cn) * alpha;

        red = ColorMath.ClampToByte(Math.Round(ColorMath.ClampUnit(srgbTransferFunction(rn)) * 255.0));
        green = ColorMath.ClampToByte(Math.Round(ColorMath.ClampUnit(srgbTransferFunction(gbn)) * 255.0));
        blue = ColorMath.ClampToByte(Math.Round(ColorMath.ClampUnit(srgbTransferFunction(bbn)) * 255.0));
    }

    /// <summary>
    /// Squaring stands in for linearizing and the square root for encoding. For black and white at
    /// 0.5, the mean 0.5 gives about 0.7071, or 180.
    /// </summary>
    internal static void BlendGammaSquared(byte red1, byte green1, byte blue1, byte red2, byte green2, byte blue2, double ratio, out int red,
        out int green, out int blue)
    {
        double alpha = ColorMath.ClampUnit(ratio);
        double an = Math.Pow(red1 / 255.0, 2);
        double bn = Math.Pow(green1 / 255.0, 2);
        double cn = Math.Pow(blue1 / 255.0, 2);
        double gn = Math.Pow(red2 / 255.0, 2);
        double kn = Math.Pow(green2 / 255.0, 2);
        double ln = Math.Pow(blue2 / 255.0, 2);

        double rn = an + (gn - an) * alpha;
        double gbn = bn + (kn - bn) * alpha;
        double bbn = cn + (ln - cn) * alpha;
        
        double redValue = Math.Pow(ColorMath.ClampUnit(rn), 0.5);
        double greenValue = Math.Pow(ColorMath.ClampUnit(gbn), 0.5);
        double blueValue = Math.Pow(ColorMath.ClampUnit(bbn), 0.5);

        red = ColorMath.ClampToByte(Math.Round(redValue * 255));
        green = ColorMath.ClampToByte(Math.Round(greenValue * 255));
        blue = ColorMath.ClampToByte(Math.Round(blueValue * 255));
    }

    /// <summary>
    /// Each color is premultiplied by its own alpha in linear light, the products are interpolated
    /// by ratio, and the sum is divided by resultAlpha. For white at alpha 1 and white at alpha 0,
    /// with ratio 0.5 and resultAlpha 0.5: 1 and 0 give 0.5, and 0.5 / 0.5 gives 1, so the channel
    /// is 255.
    /// </summary>
    internal static void BlendWithAlpha(byte red1, byte green1, byte blue1, byte red2, byte green2, byte blue2, double alpha1, double alpha2, double ratio
        , double resultAlpha, out int red, out int green, out int blue)
    {
        double alphaOut = ColorMath.ClampUnit(ratio);
        double alphaOut1 = ColorMath.ClampUnit(resultAlpha);

        double alpha = ColorMath.ClampUnit(alpha1);
        double alphaSecond = ColorMath.ClampUnit(alpha2);
        double rn1 = inverseSrgbTransferFunction(red1 / 255.0) * alpha;
        double gn = inverseSrgbTransferFunction(green1 / 255.0) * alpha;
        double bn = inverseSrgbTransferFunction(blue1 / 255.0) * alpha;

        double rn = inverseSrgbTransferFunction(red2 / 255.0) * alphaSecond;
        double rn11 = inverseSrgbTransferFunction(green2 / 255.0) * alphaSecond;
        double rn111 = inverseSrgbTransferFunction(blue2 / 255.0) * alphaSecond;

        double r6 = rn1 + (rn - rn1) * alphaOut;
        double g6 = gn + (rn11 - gn) * alphaOut;
        double b6 = bn + (rn111 - bn) * alphaOut;

        double redValue, greenValue, blueValue;
        // Below this threshold the division is skipped and every channel becomes 0.
        if (alphaOut1 > 1.0E-9)
        {
            redValue = r6 / alphaOut1;
            greenValue = g6 / alphaOut1;
            blueValue = b6 / alphaOut1;
        }
        else
        {
            redValue = 0;
            greenValue = 0;
            blueValue = 0;
        }

        red = ColorMath.ClampToByte(Math.Round(ColorMath.ClampUnit(srgbTransferFunction(redValue)) * 255.0));
        green = ColorMath.ClampToByte(Math.Round(ColorMath.ClampUnit(srgbTransferFunction(greenValue)) * 255.0));
        blue = ColorMath.ClampToByte(Math.Round(ColorMath.ClampUnit(srgbTransferFunction(blueValue)) * 255.0));
    }

    /// <summary>
    /// Linearizes each channel, maps it to LMS, takes cube roots, then mixes them into the three
    /// Oklab components.
    /// </summary>
    internal static OklabColor ToOklab(byte r, byte g, byte b)
    {
        double rn = inverseSrgbTransferFunction(r / 255.0);
        double gn = inverseSrgbTransferFunction(g / 255.0);
        double bn = inverseSrgbTransferFunction(b / 255.0);

        double x = rgbToLms[0, 0] * rn + rgbToLms[0, 1] * gn + rgbToLms[0, 2] * bn;
        double y = rgbToLms[1, 0] * rn + rgbToLms[1, 1] * gn + rgbToLms[1, 2] * bn;
        double z = rgbToLms[2, 0] * rn + rgbToLms[2, 1] * gn + rgbToLms[2, 2] * bn;

        double lx = ColorMath.CubeRoot(x);
        double ly = ColorMath.CubeRoot(y);
        double lz = ColorMath.CubeRoot(z);

        OklabColor l;
        l.Lightness = lmsToLab[0, 0] * lx + lmsToLab[0, 1] * ly + lmsToLab[0, 2] * lz;
        l.GreenRed = lmsToLab[1, 0] * lx + lmsToLab[1, 1] * ly + lmsToLab[1, 2] * lz;
        l.BlueYellow = lmsToLab[2, 0] * lx + lmsToLab[2, 1] * ly + lmsToLab[2, 2] * lz;
        return l;
    }

    /// <summary>
    /// The cubes undo ToOklab's cube roots. Out-of-gamut results are clamped per channel in linear
    /// light before encoding.
    /// </summary>
    internal static void FromOklab(OklabColor input, out int r, out int g, out int b)
    {
        double x = labToLms[0, 0] * input.Lightness + labToLms[0, 1] * input.GreenRed + labToLms[0, 2] * input.BlueYellow;
        double y = labToLms[1, 0] * input.Lightness + labToLms[1, 1] * input.GreenRed + labToLms[1, 2] * input.BlueYellow;
        double z = labToLms[2, 0] * input.Lightness + labToLms[2, 1] * input.GreenRed + labToLms[2, 2] * input.BlueYellow;

        double x1 = x * x * x;
        double y1 = y * y * y;
        double z1 = z * z * z;

        double red = lmsToRgb[0, 0] * x1 + lmsToRgb[0, 1] * y1 + lmsToRgb[0, 2] * z1;
        double green = lmsToRgb[1, 0] * x1 + lmsToRgb[1, 1] * y1 + lmsToRgb[1, 2] * z1;
        double blue = lmsToRgb[2, 0] * x1 + lmsToRgb[2, 1] * y1 + lmsToRgb[2, 2] * z1;

        red = ColorMath.ClampUnit(red);
        green = ColorMath.ClampUnit(green);
        blue = ColorMath.ClampUnit(blue);

        double c = ColorMath.ClampUnit(srgbTransferFunction(red));
        double d = ColorMath.ClampUnit(srgbTransferFunction(green));
        double e = ColorMath.ClampUnit(srgbTransferFunction(blue));

        r = ColorMath.ClampToByte(Math.Round(c * 255));
        g = ColorMath.ClampToByte(Math.Round(d * 255));
        b = ColorMath.ClampToByte(Math.Round(e * 255));
    }

    /// <summary>
    /// sRGB decoding: a linear segment at or below 0.04045, then the 2.4 power curve.
    /// </summary>
    private static double inverseSrgbTransferFunction(double a)
    {
        if (a <= 0.04045)
        {
            return a / 12.92;
        }

        return Math.Pow((a + 0.055) / 1.055, 2.4);
    }

    /// <summary>
    /// sRGB encoding, the inverse of the function above. 0.41666... is 1/2.4.
    /// </summary>
    private static double srgbTransferFunction(double a)
    {
        if (a <= 0.0031308)
        {
            return 12.92 * a;
        }

        return 1.055 * Math.Pow(a, 0.41666666666666669) - 0.055;
    }

    /// <summary>
    /// Each 0..1 component becomes a byte through getRed, and they are packed with alpha first into
    /// a 32-bit ARGB value.
    /// </summary>
    internal static int ToArgb2(double red, double green, double blue, double alpha)
    {
        int alphaByte = getRed(alpha);
        int redByte = getRed(red);
        int greenByte = getRed(green);
        int blueByte = getRed(blue);
        return Aspose.PSD.Color.FromArgb(alphaByte, redByte, greenByte, blueByte).ToArgb();
    }

    /// <summary>
    /// Floor(c + 0.5) rounds halves up: 0.5 gives 127.5 and then 128.
    /// </summary>
    private static int getRed(double val)
    {
        double c = ColorMath.ClampUnit(val) * 255;
        return ColorMath.ClampToByte(Math.Floor(c + 0.5));
    }

    /// <summary>
    /// Same premultiply, interpolate and divide steps as BlendWithAlpha, but done directly on the
    /// encoded 0..1 values without the transfer functions.
    /// </summary>
    internal static void BlendAlphaLinear(byte red1, byte green1, byte blue1, byte red2, byte green2, byte blue2, double alpha1, double alpha2
        , double ratio, double resultAlpha, out int red, out int green, out int blue)
    {
        double alphaOut = ColorMath.ClampUnit(ratio);
        double alphaOut1 = ColorMath.ClampUnit(resultAlpha);
        double n = red1 / 255.0 * ColorMath.ClampUnit(alpha1);
        double n2 = green1 / 255.0 * ColorMath.ClampUnit(alpha1);
        double n3 = blue1 / 255.0 * ColorMath.ClampUnit(alpha1);
        double n4 = red2 / 255.0 * ColorMath.ClampUnit(alpha2);
        double n5 = green2 / 255.0 * ColorMath.ClampUnit(alpha2);
        double n6 = blue2 / 255.0 * ColorMath.ClampUnit(alpha2);
        double r6 = n + (n4 - n) * alphaOut;
        double g6 = n2 + (n5 - n2) * alphaOut;
        double b6 = n3 + (n6 - n3) * alphaOut;

        double value;
        double value1;
        double value2;
        if (alphaOut1 > 1.0E-9)
        {
            value = r6 / alphaOut1;
            value1 = g6 / alphaOut1;
            value2 = b6 / alphaOut1;
        }
        else
        {
            value = 0;
            value1 = 0;
            value2 = 0;
        }

        red = ColorMath.ClampToByte(Math.Round(ColorMath.ClampUnit(value) * 255.0));
        green = ColorMath.ClampToByte(Math.Round(ColorMath.ClampUnit(value1) * 255.0));
        blue = ColorMath.ClampToByte(Math.Round(ColorMath.ClampUnit(value2) * 255.0));
    }

    /// <summary>
    /// One Oklab color. Lightness lies roughly in 0..1 for in-gamut colors.
    /// </summary>
    internal struct OklabColor
    {
        public double Lightness;
        public double GreenRed;
        public double BlueYellow;
    }
}
