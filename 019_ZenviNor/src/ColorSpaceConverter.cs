/*
 * Recolors single pixels with a 5×4 color matrix fixed at construction. The flags decide per pixel
 * whether to apply the main matrix to every pixel, leave gray pixels unchanged, or send grays
 * through a second matrix. A pixel counts as gray when its red, green and blue bytes are equal.
 */
using System;

internal sealed class ColorSpaceConverter : BufferTransform
{
    private float[][] colorMatrix;
    private float[][] grayMatrix;
    private ColorMatrixFlags flags;

    public ColorSpaceConverter(float[][] colorMatrix, float[][] grayMatrix, ColorMatrixFlags flags)
    {
        this.colorMatrix = colorMatrix;
        this.grayMatrix = grayMatrix;
        this.flags = flags;
    }

    protected override Color3 Transform(Color3 color)
    {
        switch (flags)
        {
            case ColorMatrixFlags.Default:
                return Apply(color, colorMatrix);
            case ColorMatrixFlags.SkipGrays:
                if (!IsGray(color))
                    return Apply(color, colorMatrix);
                return color;
            case ColorMatrixFlags.AltGrays:
                if (!IsGray(color))
                    return Apply(color, colorMatrix);
                return Apply(color, grayMatrix);
        }
        return null;
    }

    private static Color3 Apply(Color3 color, float[][] matrix)
    {
        // The row index is the input channel (red, green, blue, alpha, then a constant 255) and
        // the column index is the output channel, so row 4 adds an offset. For example, red 200
        // with matrix[0][0] = 1 and matrix[4][0] = 0.1 gives 225.5, which ToByte clamps to 0..255
        // and rounds to 226.
        float red = matrix[0][0] * color.GetRed() + matrix[1][0] * color.GetGreen() + matrix[2][0] * color.GetBlue() + matrix[3][0] * color.GetAlpha() + matrix[4][0] * 255f;
        float green = matrix[0][1] * color.GetRed() + matrix[1][1] * color.GetGreen() + matrix[2][1] * color.GetBlue() + matrix[3][1] * color.GetAlpha() + matrix[4][1] * 255f;
        float blue = matrix[0][2] * color.GetRed() + matrix[1][2] * color.GetGreen() + matrix[2][2] * color.GetBlue() + matrix[3][2] * color.GetAlpha() + matrix[4][2] * 255f;
        float alpha = matrix[0][3] * color.GetRed() + matrix[1][3] * color.GetGreen() + matrix[2][3] * color.GetBlue() + matrix[3][3] * color.GetAlpha() + matrix[4][3] * 255f;
        return new Color3(ToByte(alpha), ToByte(red), ToByte(green), ToByte(blue));
    }

    private static bool IsGray(Color3 color)
    {
        if (color.GetGreen() != color.GetBlue())
            return false;
        return color.GetGreen() == color.GetRed();
    }

    private static byte ToByte(float value)
    {
        return (byte)Math.Round(MathUtil2.Clamp(value, 0f, 255f));
    }
}
