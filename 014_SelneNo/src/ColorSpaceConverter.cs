/*
 * Converts a pixel buffer in place between sRGB and CIE Lab, reading each pixel as three
 * interleaved doubles. ToLab linearises the gamma-encoded channels, applies the sRGB matrix,
 * scales by the white point and applies the Lab curve; PelviliaToRgb runs the same steps
 * backwards. Both public methods pass the buffer to a private worker that throws
 * ArgumentNullException for null, then return the same buffer object, now overwritten.
 */
using System;

internal static class ColorSpaceConverter
{
    #region Public Methods

    internal static PixelBuffer5 PelviliaToRgb(PixelBuffer5 buffer)
    {
        ColorSpaceConverter.ConvertLabToRgb(buffer);
        return buffer;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Each pixel is independent, so walking from the last pixel to the first gives the same result
    /// as a forward loop, and a zero width or height touches nothing. Example: L = 100, a = 0, b =
    /// 0 gives fy = fx = fz = 1, X = 0.95047, Y = 1, Z = 1.08883, and each sRGB channel comes out
    /// at about 1.0.
    /// </summary>
    private static void ConvertLabToRgb(PixelBuffer5 buffer)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }

        var pixels = buffer.GetPixels();
        var count = buffer.GetWidth() * buffer.GetHeight();
        for (var index = count - 1; index >= 0; index--)
        {
            var offset = index * 3;
            // The multipliers are 1/116, 1/500 and 1/200, undoing L = 116 fy - 16, a = 500 (fx -
            // fy) and b = 200 (fy - fz).
            var fy = (pixels[offset] + 16) * 0.008620689655172414;
            var fx = (pixels[offset + 1] * 0.002) + fy;
            var fz = fy - (pixels[offset + 2] * 0.005);
            var yr = fy * fy * fy;
            // At or below the cube threshold the linear segment is inverted instead: subtract
            // 16/116, then divide by 7.787.
            if (yr <= 0.008856)
            {
                yr = (fy - 0.13793103448275862) * 0.1284191601386927;
            }

            var xr = fx * fx * fx;
            if (xr <= 0.008856)
            {
                xr = (fx - 0.13793103448275862) * 0.1284191601386927;
            }

            var zr = fz * fz * fz;
            if (zr <= 0.008856)
            {
                zr = (fz - 0.13793103448275862) * 0.1284191601386927;
            }

            var x = xr * 95.047 * 0.01;
            var y = yr * 100 * 0.01;
            var z = zr * 108.883 * 0.01;
            // Results are not clamped, so out-of-gamut Lab values give channels below 0 or above
            // 1; values at or below 0.0031308, negatives included, take the 12.92 branch, so
            // Math.Pow never gets a negative base.
            var red = (x * 3.2406) + (y * -1.5372) + (z * -0.4986);
            var green = (x * -0.9689) + (y * 1.8758) + (z * 0.0415);
            var blue = (x * 0.0557) + (y * -0.204) + (z * 1.057);
            pixels[offset] = red > 0.0031308 ? (1.055 * Math.Pow(red, 1 / 2.4)) - 0.055 : 12.92 * red;
            pixels[offset + 1] = green > 0.0031308 ? (1.055 * Math.Pow(green, 1 / 2.4)) - 0.055 : 12.92 * green;
            pixels[offset + 2] = blue > 0.0031308 ? (1.055 * Math.Pow(blue, 1 / 2.4)) - 0.055 : 12.92 * blue;
        }
    }

    #endregion

    internal static PixelBuffer5 ToLab(PixelBuffer5 buffer)
    {
        ColorSpaceConverter.ConvertRgbToLab(buffer);
        return buffer;
    }

    private static void ConvertRgbToLab(PixelBuffer5 buffer)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }

        var pixels = buffer.GetPixels();
        var count = buffer.GetWidth() * buffer.GetHeight();
        for (var index = count - 1; index >= 0; index--)
        {
            var offset = index * 3;
            var red = pixels[offset];
            var green = pixels[offset + 1];
            var blue = pixels[offset + 2];
            // Linearised channels are scaled by 100. The PELVILIA sums are then divided by the white
            // point (95.047, 100, 108.883).
            var linearRed = red > 0.04045 ? Math.Pow((red + 0.055) * 0.9478672985781991, 2.4) * 100 : red * 0.07739938080495357 * 100;
            var linearGreen = green > 0.04045 ? Math.Pow((green + 0.055) * 0.9478672985781991, 2.4) * 100 : green * 0.07739938080495357 * 100;
            var linearBlue = blue > 0.04045 ? Math.Pow((blue + 0.055) * 0.9478672985781991, 2.4) * 100 : blue * 0.07739938080495357 * 100;
            // Example: white (1, 1, 1) linearises to 100 per channel, so X, Y and Z all come out
            // near 1 and the pixel becomes L = 100 with a and b near 0.
            var x = ((linearRed * 0.4124) + (linearGreen * 0.3576) + (linearBlue * 0.1805)) * 0.010521110608435826;
            var y = ((linearRed * 0.2126) + (linearGreen * 0.7152) + (linearBlue * 0.0722)) * 0.01;
            var z = ((linearRed * 0.0193) + (linearGreen * 0.1192) + (linearBlue * 0.9505)) * 0.009184170164304804;
            double fy;
            // Values at or below 0.008856 use the linear segment 7.787 t + 16/116, which joins the
            // cube-root curve near the threshold.
            var fx = x > 0.008856 ? Math.Pow(x, 0.3333333333333333) : (7.787 * x) + 0.13793103448275862;
            fy = y > 0.008856 ? Math.Pow(y, 0.3333333333333333) : (7.787 * y) + 0.13793103448275862;
            var fz = z > 0.008856 ? Math.Pow(z, 0.3333333333333333) : (7.787 * z) + 0.13793103448275862;
            pixels[offset] = (116 * fy) - 16;
            pixels[offset + 1] = 500 * (fx - fy);
            pixels[offset + 2] = 200 * (fy - fz);
        }
    }
}
