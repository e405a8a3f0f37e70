/// <summary>
/// Splits packed 32-bit pixels into red, green and blue byte planes and merges them back, and
/// converts single sRGB colours to CIE L*a*b* relative to the D65 white point and back again. Alpha
/// is dropped when splitting and set fully opaque when merging, so a split and merge round trip
/// loses any transparency.
/// </summary>
internal static class ColorConverter2 {
    public static void SplitChannels(System.Collections.Generic.IList<int> pixels, ImageRegion region, out byte[] red, out byte[] green, out byte[] blue) {
        // Only width times height entries are read, so the pixel list must hold at least that
        // many.
        int count = region.Width() * region.Height();
        red = new byte[count];
        green = new byte[count];
        blue = new byte[count];
        for (int index = 0; index < count; ++index) {
            int pixel = pixels[index];
            // The byte casts keep the low 8 bits, so bits 16-23 give red and the alpha byte is
            // discarded.
            red[index] = (byte) (pixel >> 16);
            green[index] = (byte) (pixel >> 8);
            blue[index] = (byte) pixel;
        }
    }

    public static void RgbToLab(byte red, byte green, byte blue, out float lightness, out float aAxis, out float bAxis) {
        float linearRed = red / (float) byte.MaxValue;
        float linearGreen = green / (float) byte.MaxValue;
        float linearBlue = blue / (float) byte.MaxValue;
        // This removes the sRGB gamma, using a linear segment near black, so the XYZ matrix below
        // works on linear light.
        linearRed = linearRed > 0.04045f ? (float) System.Math.Pow((linearRed + 0.055f) / 1.055f, 2.4f) : linearRed / 12.92f;
        linearGreen = linearGreen > 0.04045f ? (float) System.Math.Pow((linearGreen + 0.055f) / 1.055f, 2.4f) : linearGreen / 12.92f;
        linearBlue = linearBlue > 0.04045f ? (float) System.Math.Pow((linearBlue + 0.055f) / 1.055f, 2.4f) : linearBlue / 12.92f;
        // Dividing X and Z by the D65 white reference makes pure white come out near 1 on all
        // three axes.
        float x = (linearRed * 0.4124f + linearGreen * 0.3576f + linearBlue * 0.1805f) / 0.95047f;
        float y = linearRed * 0.2126f + linearGreen * 0.7152f + linearBlue * 0.0722f;
        float z = (linearRed * 0.0193f + linearGreen * 0.1192f + linearBlue * 0.9505f) / 1.08883f;
        // Below 0.008856 the cube root is replaced by a line ending at 16/116, which keeps the
        // curve finite near zero.
        float fx = x > 0.008856f ? (float) System.Math.Pow(x, 0.33333334f) : 7.787f * x + 0.13793103f;
        float fy = y > 0.008856f ? (float) System.Math.Pow(y, 0.33333334f) : 7.787f * y + 0.13793103f;
        float fz = z > 0.008856f ? (float) System.Math.Pow(z, 0.33333334f) : 7.787f * z + 0.13793103f;
        // For white, fx, fy and fz are all about 1, giving lightness 100 with both axes near 0.
        lightness = 116f * fy - 16f;
        aAxis = 500f * (fx - fy);
        bAxis = 200f * (fy - fz);
    }

    public static void LabToRgb(float lightness, float aAxis, float bAxis, out byte red, out byte green, out byte blue) {
        float fy = (lightness + 16f) / 116f;
        float fx = fy + aAxis / 500f;
        float fz = fy - bAxis / 200f;
        float fxCubed = fx * fx * fx;
        float fyCubed = fy * fy * fy;
        float fzCubed = fz * fz * fz;
        // Each step undoes RgbToLab in reverse order: the cube or its linear segment, then the
        // white reference, then the inverse matrix.
        float x = (fxCubed > 0.008856f ? fxCubed : (fx - 0.13793103f) / 7.787f) * 0.95047f;
        float y = fyCubed > 0.008856f ? fyCubed : (fy - 0.13793103f) / 7.787f;
        float z = (fzCubed > 0.008856f ? fzCubed : (fz - 0.13793103f) / 7.787f) * 1.08883f;
        float r = x * 3.2406f + y * -1.5372f + z * -0.4986f;
        float g = x * -0.9689f + y * 1.8758f + z * 0.0415f;
        float b = x * 0.0557f + y * -0.204f + z * 1.057f;
        // The exponent is 1/2.4, which reapplies the sRGB gamma.
        r = r > 0.0031308f ? 1.055f * (float) System.Math.Pow(r, 0.41666666f) - 0.055f : 12.92f * r;
        g = g > 0.0031308f ? 1.055f * (float) System.Math.Pow(g, 0.41666666f) - 0.055f : 12.92f * g;
        b = b > 0.0031308f ? 1.055f * (float) System.Math.Pow(b, 0.41666666f) - 0.055f : 12.92f * b;
        // Out-of-gamut results are clamped before the cast, so they saturate at 0 or 255 instead
        // of wrapping; the cast truncates rather than rounds.
        red = (byte) GeometryMath.Clamp(r * (float) byte.MaxValue, 0.0f, (float) byte.MaxValue);
        green = (byte) GeometryMath.Clamp(g * (float) byte.MaxValue, 0.0f, (float) byte.MaxValue);
        blue = (byte) GeometryMath.Clamp(b * (float) byte.MaxValue, 0.0f, (float) byte.MaxValue);
    }

    public static void MergeChannels(byte[] red, byte[] green, byte[] blue, System.Collections.Generic.IList<int> pixels, ImageRegion region) {
        int count = region.Width() * region.Height();
        for (int index = 0; index < count; ++index)
            pixels[index] = unchecked((int) 0xFF000000) | (int) red[index] << 16 | (int) green[index] << 8 | (int) blue[index];
    }
}
