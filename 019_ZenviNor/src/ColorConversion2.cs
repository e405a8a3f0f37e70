/*
 * Works on colours packed as 32-bit ARGB integers, with alpha in bits 24-31, red in 16-23, green
 * in 8-15 and blue in 0-7. Luminance is a weighted sum of the channels, and chroma is the largest
 * channel minus the smallest. ShiftLuminance adds one offset to every channel and passes the
 * possibly out-of-range results to ClipToArgb. ClipToArgb compresses them toward their luminance,
 * clamps them to 0..255 and repacks them with the given alpha. ScaleChannels sorts the channels by
 * value and rescales them relative to their minimum and maximum.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;


internal sealed class ColorConversion2
{
    public static float Luminance(int a, int b, int c)
    {
        // The weights add up to 1, so a grey with equal channels has a luminance equal to its
        // channel value, and adding the same amount to every channel raises the luminance by that
        // amount.
        return 0.3f * a + 0.59f * b + 0.11f * c;
    }

    public static float Luminance(int a)
    {
        // The byte casts keep only the 8 bits of each channel, so alpha and anything above bit 23
        // play no part in the luminance.
        return ColorConversion2.Luminance((int)((byte)(a >> 16)), (int)((byte)(a >> 8)), (int)((byte)a));
    }

    public static byte Chroma(byte a, byte b, byte c)
    {
        // The maximum is never below the minimum, so the byte cast cannot wrap; for example (200,
        // 50, 100) gives 150.
        return (byte)(Math.Max(Math.Max(a, b), c) - Math.Min(Math.Min(a, b), c));
    }

    public static byte Chroma(int a)
    {
        return ColorConversion2.Chroma((byte)(a >> 16), (byte)(a >> 8), (byte)a);
    }

    public static int ShiftLuminance(int a, float b)
    {
        // Adding num to every channel moves the luminance exactly onto the target. For example, a
        // grey of 100 with a target of 150 gives num = 50 and channels of 150.
        float num = b - ColorConversion2.Luminance(a);
        byte a2 = (byte)(a >> 24);
        float num2 = (float)(a >> 16 & 255) + num;
        float num3 = (float)(a >> 8 & 255) + num;
        float num4 = (float)(a & 255) + num;
        // Convert.ToInt32 rounds to the nearest integer, and halves go to the even value. The
        // channels may be below 0 or above 255 at this point, and ClipToArgb brings them back into
        // range.
        return ColorConversion2.ClipToArgb(System.Convert.ToInt32(num2), System.Convert.ToInt32(num3), System.Convert.ToInt32(num4), a2);
    }

    public static int ScaleChannels(int a, byte b)
    {
        byte b2 = (byte)(a >> 24);
        byte[] array = new byte[]
        {
            (byte)(a >> 16),
            (byte)(a >> 8),
            (byte)a
        };
        // Each pair holds the channel's original index (0 red, 1 green, 2 blue) and its value, so
        // the values can be written back to their own slots after sorting.
        byte[][] array2 = new byte[][]
        {
            new byte[]
            {
                0,
                array[0]
            },
            new byte[]
            {
                1,
                array[1]
            },
            new byte[]
            {
                2,
                array[2]
            }
        };
        // This is a selection sort into ascending order of value. The comparison is strict, so
        // among equal values the first one found is the one swapped forward.
        for (int i = 0; i < array2.Length; i++)
        {
            byte b3 = array2[i][1];
            int num = i;
            for (int j = i + 1; j < array2.Length; j++)
            {
                if (array2[j][1] < b3)
                {
                    b3 = array2[j][1];
                    num = j;
                }
            }
            byte[] array3 = array2[num];
            array2[num] = array2[i];
            array2[i] = array3;
        }
        // With min < max, the middle channel becomes (mid − min) · b / (max − min), the largest
        // becomes b and the smallest becomes 0. For example, (50, 100, 250) with b = 200 gives (0,
        // 50, 200).
        if (array2[2][1] > array2[0][1])
        {
            array2[1][1] = System.Convert.ToByte((int)((array2[1][1] - array2[0][1]) * b / (array2[2][1] - array2[0][1])));
            array2[2][1] = b;
        }
        else
        {
            // If all three channels are equal there is nothing to scale against, so the result has
            // every colour channel at 0 and keeps only the alpha.
            array2[1][1] = 0;
            array2[2][1] = 0;
        }
        array2[0][1] = 0;
        for (int k = 0; k < 3; k++)
        {
            // Each value is written back to the channel slot recorded in its pair, which restores
            // red, green and blue order.
            array[array2[k][0]] = array2[k][1];
        }
        return (int)b2 << 24 | (int)array[0] << 16 | (int)array[1] << 8 | (int)array[2];
    }

    public static int ClipToArgb(int a, int b, int c, byte g)
    {
        // The luminance of the unclamped values is the fixed point that the two compression steps
        // scale around.
        float num = ColorConversion2.Luminance(a, b, c);
        int num2 = Math.Min(Math.Min(a, b), c);
        int num3 = Math.Max(Math.Max(a, b), c);
        // Each channel's distance from luminance L is scaled by L / (L − min), which lands the
        // smallest channel at 0. For example, with L = 50 and min = −50 the factor is 0.5, so −50
        // maps to 0.
        if (num2 < 0)
        {
            a = System.Convert.ToInt32(num + ((float)a - num) * num / (num - (float)num2));
            b = System.Convert.ToInt32(num + ((float)b - num) * num / (num - (float)num2));
            c = System.Convert.ToInt32(num + ((float)c - num) * num / (num - (float)num2));
        }
        if (num3 > 255)
        {
            // Deviations are scaled by (255 − L) / (max − L) so that the largest channel lands at
            // 255. The max used here is the one found before the previous step.
            a = System.Convert.ToInt32(num + ((float)a - num) * (255f - num) / ((float)num3 - num));
            b = System.Convert.ToInt32(num + ((float)b - num) * (255f - num) / ((float)num3 - num));
            c = System.Convert.ToInt32(num + ((float)c - num) * (255f - num) / ((float)num3 - num));
        }
        // This final clamp keeps each channel within a byte whatever the rounding or the value of
        // L did in the steps above.
        a = Math.Max(0, Math.Min(255, a));
        b = Math.Max(0, Math.Min(255, b));
        c = Math.Max(0, Math.Min(255, c));
        return (int)g << 24 | (int)((byte)a) << 16 | (int)((byte)b) << 8 | (int)((byte)c);
    }
}
