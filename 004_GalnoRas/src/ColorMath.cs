/*
 * Static colour helpers: alpha-blending one colour over another, interpolating between two
 * colours, converting RGB bytes to CMYK bytes, pulling packed bit fields out of a byte, and
 * splitting a colour into 0–1 channels.
 */
using System;

internal static class ColorMath
{
    public static ArgbColor3 BlendColors(ArgbColor3 foreground, ArgbColor3 background)
    {
        // The foreground alpha sets the mix weight and the result is always opaque. Example:
        // foreground red 200 at alpha 128 over background red 0 gives 128/255 ≈ 0.502, and 0 +
        // 0.502 × 200 ≈ 100.4 rounds to 100.
        float alpha = foreground.Alpha() / 255f;
        int red = Lerp(background.Red2(), foreground.Red2(), alpha);
        int green = Lerp(background.Green2(), foreground.Green2(), alpha);
        int blue = Lerp(background.Blue2(), foreground.Blue2(), alpha);
        return new ArgbColor3(255, red, green, blue);
    }

    private static int Lerp(int from, int to, float amount)
    {
        return FloatComparer.RoundToInt(from + amount * (to - from));
    }

    public static ArgbColor3 InterpolateColors(ArgbColor3 from, ArgbColor3 to, float amount)
    {
        // Out-of-range amounts are clamped, so 1.5 acts as 1 and -0.2 acts as 0.
        amount = FloatComparer.Clamp(amount, 0f, 1f);
        return new ArgbColor3(
            InterpolateChannel(from.Alpha(), to.Alpha(), amount),
            InterpolateChannel(from.Red2(), to.Red2(), amount),
            InterpolateChannel(from.Green2(), to.Green2(), amount),
            InterpolateChannel(from.Blue2(), to.Blue2(), amount));
    }

    private static int InterpolateChannel(int from, int to, float amount)
    {
        if (to == from)
        {
            // Equal channels are returned directly, with no nudge.
            return from;
        }
        // The amount is pushed 0.1 away from a threshold of 0.5 + (from − to)/765, clamped again,
        // and the result is truncated, not rounded. Example: from 0, to 255, amount 0.6 gives a
        // threshold of about 0.167, so the amount becomes 0.7 and 255 × 0.7 = 178.5 becomes 178.
        return (int)(from + (to - from) * FloatComparer.Clamp(amount + Math.Sign(amount - (0.5f + (from - to) / 765f)) * 0.1f, 0f, 1f));
    }

    public static byte[] RgbToCmyk(byte r, byte g, byte b)
    {
        var result = new byte[4];
        float red = r / 255f;
        float green = g / 255f;
        float blue = b / 255f;
        // Black is 1 minus the brightest channel.
        float black = FloatComparer.Min(new[] { 1f - red, 1f - green, 1f - blue });
        float cyan, magenta, yellow;
        // Pure black would divide by zero below, so its colour components are set to 0.
        if (black == 1f)
        {
            cyan = 0f;
            magenta = 0f;
            yellow = 0f;
        }
        else
        {
            // Example: pure red (255, 0, 0) gives black 0, cyan 0, magenta 1 and yellow 1, stored
            // as [0, 255, 255, 0].
            cyan = (1f - red - black) / (1f - black);
            magenta = (1f - green - black) / (1f - black);
            yellow = (1f - blue - black) / (1f - black);
        }
        // The casts truncate the scaled values toward zero.
        result[0] = (byte)(cyan * 255f);
        result[1] = (byte)(magenta * 255f);
        result[2] = (byte)(yellow * 255f);
        result[3] = (byte)(black * 255f);
        return result;
    }

    public static int ExtractBits(byte value, int index, int bitCount)
    {
        // Fields are counted from the low bits up, wrapping every 8 bits. Example: value
        // 0b10110100 with bitCount 2 and index 2 gives shift 4 and mask 3, so bits 5–4 yield 3.
        int shift = index * bitCount % 8;
        int mask = (1 << bitCount) - 1;
        return (value & mask << shift) >> shift;
    }

    public static float[] ToNormalizedChannels(ArgbColor3 color)
    {
        // Channels are returned in blue, green, red, alpha order.
        return new[]
        {
            color.Blue2() / 255f,
            color.Green2() / 255f,
            color.Red2() / 255f,
            color.Alpha() / 255f
        };
    }
}
