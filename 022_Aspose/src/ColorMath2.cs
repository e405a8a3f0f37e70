/// <summary>
/// Does channel arithmetic on packed ARGB integers, reading red, green and blue from bits 16, 8 and
/// 0 and alpha from bits 24. Luminance is a weighted sum with weights 0.3, 0.59 and 0.11, and
/// chroma is the spread between the largest and smallest channel. AdjustBrightness shifts all
/// channels by the same amount toward a target luminance. It then hands the possibly out-of-range
/// result to ComposeArgb, which pulls the channels toward the luminance until they fit 0..255
/// before packing. ApplyLightnessCurve rebuilds the channels around a given maximum value.
/// </summary>
internal sealed class ColorMath2
{
    public ColorMath2()
    {
    }

    public static float Luminance(int red, int green, int blue)
    {
        // The weights sum to 1, so equal channels give their own value back; pure red 255 gives
        // 76.5.
        return 0.3f * red + 0.59f * green + 0.11f * blue;
    }

    public static float LuminanceFromArgb(int argb)
    {
        // The byte casts keep only the low eight bits after each shift.
        return Luminance((byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
    }

    public static byte Chroma(byte red, byte green, byte blue)
    {
        return (byte)(global::System.Math.Max(global::System.Math.Max(red, green), blue) - global::System.Math.Min(global::System.Math.Min(red, green), blue));
    }

    public static byte ChromaFromArgb(int argb)
    {
        return Chroma((byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
    }

    public static int AdjustBrightness(int argb, float luminance)
    {
        // Adding the same delta to every channel moves the weighted sum by exactly delta, because
        // the weights sum to 1.
        float delta = luminance - LuminanceFromArgb(argb);
        byte alpha = (byte)(argb >> 24);
        float red = ((argb >> 16) & 255) + delta;
        float green = ((argb >> 8) & 255) + delta;
        float blue = ((argb) & 255) + delta;
        // Convert.ToInt32 rounds the float to the nearest integer with ties to even; channels may
        // be negative or above 255 at this point.
        return ComposeArgb(global::System.Convert.ToInt32(red), global::System.Convert.ToInt32(green), global::System.Convert.ToInt32(blue), alpha);
    }

    public static int ApplyLightnessCurve(int argb, byte saturation)
    {
        byte alpha = (byte)(argb >> 24);
        byte[] channels = new byte[3];
        channels[0] = (byte)(argb >> 16);
        channels[1] = (byte)(argb >> 8);
        channels[2] = (byte)argb;
        // Each pair keeps the original channel index next to its value, so the channels can be
        // written back to their places after sorting.
        byte[][] sorted = new byte[3][];
        sorted[0] = new byte[] { 0, channels[0] };
        sorted[1] = new byte[] { 1, channels[1] };
        sorted[2] = new byte[] { 2, channels[2] };
        // Selection sort leaves the smallest value in slot 0 and the largest in slot 2.
        for (int i = 0; i < sorted.Length; i++)
        {
            byte minimum = sorted[i][1];
            int minimumIndex = i;
            for (int j = i + 1; j < sorted.Length; j++)
            {
                if (sorted[j][1] < minimum)
                {
                    minimum = sorted[j][1];
                    minimumIndex = j;
                }
            }
            byte[] swap = sorted[minimumIndex];
            sorted[minimumIndex] = sorted[i];
            sorted[i] = swap;
        }
        if (sorted[2][1] > sorted[0][1])
        {
            // The middle channel keeps its relative place between min and max. For 200, 100, 50
            // and saturation 60, the middle becomes (100-50)*60/(200-50) = 20 with integer
            // division, giving red 60, green 20, blue 0.
            sorted[1][1] = global::System.Convert.ToByte(((sorted[1][1] - sorted[0][1]) * saturation) / (sorted[2][1] - sorted[0][1]));
            sorted[2][1] = saturation;
        }
        else
        {
            // When all three channels are equal there is no spread, so every channel becomes 0.
            sorted[1][1] = 0;
            sorted[2][1] = 0;
        }
        sorted[0][1] = 0;
        for (int i = 0; i < 3; i++)
        {
            channels[sorted[i][0]] = sorted[i][1];
        }
        return (alpha << 24) | (channels[0] << 16) | (channels[1] << 8) | channels[2];
    }

    public static int ComposeArgb(int red, int green, int blue, byte alpha)
    {
        float luminance = Luminance(red, green, blue);
        int minimum = global::System.Math.Min(global::System.Math.Min(red, green), blue);

        int maximum = global::System.Math.Max(global::System.Math.Max(red, green), blue);

        if (minimum < 0)
        {
            // Scales each channel's distance from the luminance so the minimum lands on 0. For
            // luminance 10 and red -10 the factor is 10/20, so red becomes 0.
            red = global::System.Convert.ToInt32(luminance + (red - luminance) * luminance / (luminance - minimum));
            green = global::System.Convert.ToInt32(luminance + (green - luminance) * luminance / (luminance - minimum));
            blue = global::System.Convert.ToInt32(luminance + (blue - luminance) * luminance / (luminance - minimum));
        }
        if (maximum > 255)
        {
            // In the same way, scales toward the luminance so the maximum lands on 255.
            red = global::System.Convert.ToInt32(luminance + (red - luminance) * (255 - luminance) / (maximum - luminance));
            green = global::System.Convert.ToInt32(luminance + (green - luminance) * (255 - luminance) / (maximum - luminance));
            blue = global::System.Convert.ToInt32(luminance + (blue - luminance) * (255 - luminance) / (maximum - luminance));
        }
        // The final clamp catches rounding leftovers before each channel is cast to byte.
        red = global::System.Math.Max(0, global::System.Math.Min(255, red));
        green = global::System.Math.Max(0, global::System.Math.Min(255, green));
        blue = global::System.Math.Max(0, global::System.Math.Min(255, blue));
        return alpha << 24 | ((byte)red << 16) | ((byte)green << 8) | ((byte)blue);
    }
}
