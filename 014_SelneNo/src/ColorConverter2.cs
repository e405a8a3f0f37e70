/// <summary>
/// Converts colours between packed 32-bit pixels, separate byte channels and CIE L*a*b*.
/// SplitRgbChannels unpacks a pixel list into red, green and blue arrays, and RgbToLab and LabToRgb
/// convert one pixel at a time through linear sRGB and XYZ, using the D65 reference white.
/// MergeRgbChannels packs the channels back into the list. A typical path is split, convert each
/// pixel to Lab and back, then merge. The methods share no state, and only the Width and Height of
/// bounds are used.
/// </summary>
internal static class ColorConverter2 {
    public static void SplitRgbChannels(System.Collections.Generic.IList<int> pixels, SelneNo.Rectangle bounds, out byte[] red, out byte[] green, out byte[] blue) {
        // Only the first Width*Height entries of pixels are read, and the list must hold at least
        // that many.
        int count = bounds.Width * bounds.Height;
        red = new byte[count];
        green = new byte[count];
        blue = new byte[count];
        for (int i = 0; i < count; i++) {
            int pixel = pixels[i];
            // The byte cast keeps the low 8 bits, so each shift picks one byte and the top (alpha)
            // byte is dropped; for example, 0xFF336699 gives red 0x33, green 0x66 and blue 0x99.
            red[i] = (byte)(pixel >> 16);
            green[i] = (byte)(pixel >> 8);
            blue[i] = (byte)pixel;
        }
    }

    public static void RgbToLab(byte red, byte green, byte blue, out float lightness, out float greenRed, out float blueYellow) {
        float r = red / 255f;
        float g = green / 255f;
        float b = blue / 255f;
        // Undoes the sRGB gamma: a linear segment below 0.04045 and a 2.4 power above it. For
        // example, 128/255 ≈ 0.502 becomes ((0.502 + 0.055) / 1.055)^2.4 ≈ 0.216.
        r = r > 0.04045f ? (float)System.Math.Pow((double)((r + 0.055f) / 1.055f), 2.4000000953674316) : r / 12.92f;
        g = g > 0.04045f ? (float)System.Math.Pow((double)((g + 0.055f) / 1.055f), 2.4000000953674316) : g / 12.92f;
        b = b > 0.04045f ? (float)System.Math.Pow((double)((b + 0.055f) / 1.055f), 2.4000000953674316) : b / 12.92f;
        float x = r * 0.4124f + g * 0.3576f + b * 0.1805f;
        float y = r * 0.2126f + g * 0.7152f + b * 0.0722f;
        float z = r * 0.0193f + g * 0.1192f + b * 0.9505f;
        // Dividing by the reference white makes pure white come out as x, y and z ≈ 1. The
        // division of y by 1 changes nothing.
        x /= 0.95047f;
        y /= 1f;
        z /= 1.08883f;
        // This is the CIE f(t): a cube root above 0.008856, and otherwise the linear segment
        // 7.787t + 16/116.
        float fx = x > 0.008856f ? (float)System.Math.Pow((double)x, 0.3333333432674408) : 7.787f * x + 0.13793103f;
        float fy = y > 0.008856f ? (float)System.Math.Pow((double)y, 0.3333333432674408) : 7.787f * y + 0.13793103f;
        float fz = z > 0.008856f ? (float)System.Math.Pow((double)z, 0.3333333432674408) : 7.787f * z + 0.13793103f;
        // White gives fy = 1, so L is 100 and a and b are about 0; black gives fy = 16/116, so L
        // is 0.
        lightness = 116f * fy - 16f;
        greenRed = 500f * (fx - fy);
        blueYellow = 200f * (fy - fz);
    }

    public static void LabToRgb(float lightness, float greenRed, float blueYellow, out byte red, out byte green, out byte blue) {
        // Runs RgbToLab's steps in reverse order.
        float fy = (lightness + 16f) / 116f;
        float y, z, r, g, b;
        float fx = fy + greenRed / 500f;
        float fz = fy - blueYellow / 200f;
        float fxCubed = fx * fx * fx;
        float fyCubed = fy * fy * fy;
        float fzCubed = fz * fz * fz;
        // Uses the cube when it is above the threshold, and otherwise inverts the linear segment
        // of f.
        float xRelative = fxCubed > 0.008856f ? fxCubed : (fx - 0.13793103f) / 7.787f;
        y = fyCubed > 0.008856f ? fyCubed : (fy - 0.13793103f) / 7.787f;
        z = fzCubed > 0.008856f ? fzCubed : (fz - 0.13793103f) / 7.787f;
        float x = xRelative * 0.95047f;
        z *= 1.08883f;
        r = x * 3.2406f + y * -1.5372f + z * -0.4986f;
        g = x * -0.9689f + y * 1.8758f + z * 0.0415f;
        b = x * 0.0557f + y * -0.204f + z * 1.057f;
        // Reapplies the sRGB gamma with the exponent 1/2.4.
        r = r > 0.0031308f ? 1.055f * (float)System.Math.Pow((double)r, 0.4166666567325592) - 0.055f : 12.92f * r;
        g = g > 0.0031308f ? 1.055f * (float)System.Math.Pow((double)g, 0.4166666567325592) - 0.055f : 12.92f * g;
        b = b > 0.0031308f ? 1.055f * (float)System.Math.Pow((double)b, 0.4166666567325592) - 0.055f : 12.92f * b;
        // Out-of-gamut Lab values give channels outside 0–255, so they are clamped first. The cast
        // then truncates (254.9 becomes 254), so a round trip can land one step lower.
        red = (byte)GeometryMath.Clamp(r * 255f, 0f, 255f);
        green = (byte)GeometryMath.Clamp(g * 255f, 0f, 255f);
        blue = (byte)GeometryMath.Clamp(b * 255f, 0f, 255f);
    }

    public static void MergeRgbChannels(byte[] red, byte[] green, byte[] blue, System.Collections.Generic.IList<int> pixels, SelneNo.Rectangle bounds) {
        for (int count = bounds.Width * bounds.Height, i = 0; i < count; i++) {
            // Alpha is always set to 0xFF, whatever the alpha of the source pixel was.
            pixels[i] = -16777216 | red[i] << 16 | green[i] << 8 | blue[i];
        }
    }
}
