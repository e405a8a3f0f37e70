/// <summary>
/// Converts pixel data in place between sRGB and CIE Lab with a D65 white point. Each public method
/// changes the given ColorData2's buffer and then returns that same instance. The buffer holds
/// interleaved triples, one per pixel, and the pixel count is djei() times djek().
/// </summary>
internal static class ColorSpaceConverter
{
    internal static ColorData2 LabToRgb(ColorData2 lab)
    {
        ConvertLabToRgb(lab);     
        return lab;
    }

    private static void ConvertLabToRgb(ColorData2 lab)
    {
        if (lab == null)
            throw new System.ArgumentNullException();

        double[] d = lab.djem();
        int length = lab.djei() * lab.djek();
        int i;
        // Visits each pixel from the last down to index 0; a pixel's channels sit at j*3, so d
        // must hold at least 3*length doubles.
        for (int j = length - 1, k = 0; j >= k; j--)
        {
            i = j * 3;

            // Reverses the Lab formulas: 0.00862… is 1/116, 0.002 is 1/500 and 0.005 is 1/200.
            // Example: L=100, a=0, b=0 gives x=y=z=1, and r, g and b all end close to 1.
            double y = (d[i + 0] + 16) * 0.008620689655172414; 
            double x = d[i + 1] * 0.002 + y; 
            double z = y - d[i + 2] * 0.005;

            double y0 = y * y * y;
            if (y0 <= 0.008856)
            {
                y0 = (y - 0.13793103448275862) * 0.1284191601386927;
            }

            double x0 = x * x * x;
            if (x0 <= 0.008856)
            {
                x0 = (x - 0.13793103448275862) * 0.1284191601386927;
            }

            double z0 = z * z * z;
            if (z0 <= 0.008856)
            {
                z0 = (z - 0.13793103448275862) * 0.1284191601386927;
            }

            // Scales by the D65 white (95.047, 100, 108.883) as fractions, and the next matrix
            // maps XYZ to linear RGB.
            double x1 = x0 * 95.047 * 0.01;
            double y1 = y0 * 100 * 0.01;
            double z1 = z0 * 108.883 * 0.01;

            double r = x1 * 3.2406 + y1 * -1.5372 + z1 * -0.4986;
            double g = x1 * -0.9689 + y1 * 1.8758 + z1 * 0.0415;
            double b = x1 * 0.0557 + y1 * -0.204 + z1 * 1.057;

            // Applies the sRGB gamma, which is exponent 1/2.4 and linear below 0.0031308; results
            // are not clamped, so they can fall outside 0..1.
            d[i + 0] = r > 0.0031308 ? 1.055 * System.Math.Pow(r, 0.4166666666666667) - 0.055 : 12.92 * r;
            d[i + 1] = g > 0.0031308 ? 1.055 * System.Math.Pow(g, 0.4166666666666667) - 0.055 : 12.92 * g;
            d[i + 2] = b > 0.0031308 ? 1.055 * System.Math.Pow(b, 0.4166666666666667) - 0.055 : 12.92 * b;
        }
    }

    internal static ColorData2 RgbToLab(ColorData2 srgb)
    {
        ConvertRgbToLab(srgb);
        return srgb;
    }

    private static void ConvertRgbToLab(ColorData2 srgb)
    {
        if (srgb == null)
            throw new System.ArgumentNullException();

        double[] d = srgb.djem();

        int length = srgb.djei() * srgb.djek();
        
        int i;
        for (int j = length - 1, k = 0; j >= k; j--)
        {
            i = j * 3;
            double r = d[i + 0];
            double g = d[i + 1];
            double b = d[i + 2];

            // Expects RGB in 0..1, removes the sRGB gamma (1/1.055 and 1/12.92 written as
            // reciprocals) and scales to 0..100.
            double r0 = r > 0.04045 ? System.Math.Pow((r + 0.055) * 0.9478672985781991, 2.4) * 100 : r * 0.07739938080495357 * 100;
            double g0 = g > 0.04045 ? System.Math.Pow((g + 0.055) * 0.9478672985781991, 2.4) * 100 : g * 0.07739938080495357 * 100;
            double b0 = b > 0.04045 ? System.Math.Pow((b + 0.055) * 0.9478672985781991, 2.4) * 100 : b * 0.07739938080495357 * 100;

            // Divides by the D65 white, so white input (1,1,1) gives x, y and z near 1 and
            // therefore L near 100.
            double x = (r0 * 0.4124 + g0 * 0.3576 + b0 * 0.1805) * 0.010521110608435826;
            double y = (r0 * 0.2126 + g0 * 0.7152 + b0 * 0.0722) * 0.01;
            double z = (r0 * 0.0193 + g0 * 0.1192 + b0 * 0.9505) * 0.009184170164304804;

            double x0 = x > 0.008856 ? System.Math.Pow(x, 0.3333333333333333) : 7.787 * x + 0.13793103448275862;
            double y0 = y > 0.008856 ? System.Math.Pow(y, 0.3333333333333333) : 7.787 * y + 0.13793103448275862;
            double z0 = z > 0.008856 ? System.Math.Pow(z, 0.3333333333333333) : 7.787 * z + 0.13793103448275862;

            d[i + 0] = 116 * y0 - 16;
            d[i + 1] = 500 * (x0 - y0);
            d[i + 2] = 200 * (y0 - z0);
        }
    }
}
