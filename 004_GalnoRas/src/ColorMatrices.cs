/*
 * Builds 5x5 float color matrices whose first four rows and columns weigh red, green, blue and
 * alpha, with the fifth row holding constant terms for each channel. Each factory allocates a new
 * matrix. Channel values from ArgbColor3 become fractions by dividing by 255 through ToUnit or
 * inline. CreateColorMatrix builds its result by multiplying a fixed-color matrix with the output
 * of CreateAlphaMatrix.
 */
using System;

internal static class ColorMatrices
{
    private static ColorMatrix2 cachedMatrix;

    /// <summary>
    /// Create a contrast matrix.
    /// </summary>
    /// <param name="contrast">The contrast; 0.5 is no adjustment, values above 0.99 give the maximum.</param>
    /// <param name="alpha">The alpha value.</param>
    /// <returns>
    /// The contrast matrix.
    /// </returns>
    public static ColorMatrix2 CreateContrastMatrix(float contrast, float alpha)
    {
        // Scale is the factor applied to red, green and blue. Below 0.5 it grows linearly from 0
        // to 1, so 0.25 gives 0.5. From 0.5 to 0.99 it follows a tangent curve, and above 0.99 it
        // is fixed at 500.
        float scale;
        if (contrast < 0.5f)
        {
            scale = 2f * contrast;
        }
        else if (contrast > 0.99f)
        {
            scale = 500f;
        }
        else
        {
            // The tangent of pi times (contrast - 0.5) is 0 at 0.5, giving scale 1. It is 1 at
            // 0.75, giving 1.1 + 1 = 2.1. It rises steeply toward 0.99, where the result is about
            // 36.
            scale = Math.Min((float) (1.1f * (float) Math.Tan(Math.PI * (contrast - 0.5f))) + 1f, 500f);
        }
        // Offset is the constant term added to each color channel. With alpha 0.5 and scale 2.1 it
        // is 2.1 * -0.5 + 0.5 = -0.55, so a channel at 0.5 stays 0.5 and 1.0 becomes 1.55. With
        // scale 1 and alpha 0.5 the offset is 0.
        float offset = scale * (alpha - 1f) + alpha;
        return new ColorMatrix2(new float[5][]
        {
            new float[5] { scale, 0.0f, 0.0f, 0.0f, 0f },
            new float[5] { 0.0f, scale, 0.0f, 0.0f, 0f },
            new float[5] { 0.0f, 0.0f, scale, 0.0f, 0f },
            new float[5] { 0.0f, 0.0f, 0.0f, 1f, 0f },
            new float[5] { offset, offset, offset, 0.0f, 1f }
        });
    }

    /// <summary>
    /// Create a matrix to shift a color to a new color.
    /// </summary>
    /// <param name="originalColor">The original color.</param>
    /// <param name="newColor">The new color.</param>
    /// <returns>
    /// The new color matrix.
    /// </returns>
    public static ColorMatrix2 CreateTintMatrix(ArgbColor3 originalColor, ArgbColor3 newColor)
    {
        // Each diagonal entry is the per-channel difference as a fraction of 255, and the fifth
        // row holds the original color. A channel c in 0..1 therefore becomes original + c * (new
        // - original), so black maps to the original and white to the new color. For red going
        // from 100 to 200, both factor and offset are 100/255. A new value below the original
        // gives a negative factor.
        float[][] rows = new float[5][];
        rows[0] = new float[5]
        {
            ColorMatrices.ToUnit(newColor.Red2() - originalColor.Red2()),
            0.0f,
            0.0f,
            0.0f,
            0.0f
        };
        rows[1] = new float[5]
        {
            0.0f,
            ColorMatrices.ToUnit(newColor.Green2() - originalColor.Green2()),
            0.0f,
            0.0f,
            0.0f
        };
        rows[2] = new float[5]
        {
            0.0f,
            0.0f,
            ColorMatrices.ToUnit(newColor.Blue2() - originalColor.Blue2()),
            0.0f,
            0.0f
        };
        // Alpha passes through unchanged.
        rows[3] = new float[5]
        {
            0.0f,
            0.0f,
            0.0f,
            1f,
            0.0f
        };
        rows[4] = new float[5]
        {
            ColorMatrices.ToUnit(originalColor.Red2()),
            ColorMatrices.ToUnit(originalColor.Green2()),
            ColorMatrices.ToUnit(originalColor.Blue2()),
            0.0f,
            1f
        };
        return new ColorMatrix2(rows);
    }

    /// <summary>
    /// Create a matrix that scales the alpha channel.
    /// </summary>
    /// <returns>The alpha matrix.
    ///             </returns>
    public static ColorMatrix2 CreateAlphaMatrix(int alpha)
    {
        float[][] rows = new float[5][];
        rows[0] = new float[5]
        {
            1f,
            0.0f,
            0.0f,
            0.0f,
            0.0f
        };
        rows[1] = new float[5]
        {
            0.0f,
            1f,
            0.0f,
            0.0f,
            0.0f
        };
        rows[2] = new float[5]
        {
            0.0f,
            0.0f,
            1f,
            0.0f,
            0.0f
        };
        // Alpha is read on a 0 to 255 scale: 255 keeps it as is, 128 scales it by about 0.502, and
        // 0 sets it to zero.
        rows[3] = new float[5]
        {
            0.0f,
            0.0f,
            0.0f,
            ColorMatrices.ToUnit(alpha),
            0.0f
        };
        rows[4] = new float[5]
        {
            0.0f,
            0.0f,
            0.0f,
            0.0f,
            1f
        };
        return new ColorMatrix2(rows);
    }

    /// <summary>
    /// Every channel maps to itself, with no constant terms.
    /// </summary>
    public static ColorMatrix2 CreateIdentityMatrix()
    {
        return new ColorMatrix2(new float[5][]
        {
            new float[5] { 1f, 0.0f, 0.0f, 0.0f, 0f },
            new float[5] { 0.0f, 1f, 0.0f, 0.0f, 0f },
            new float[5] { 0.0f, 0.0f, 1f, 0.0f, 0f },
            new float[5] { 0.0f, 0.0f, 0.0f, 1f, 0f },
            new float[5] { 0.0f, 0.0f, 0.0f, 0.0f, 1f }
        });
    }

    /// <summary>
    /// Create a matrix that adds the given color and scales alpha by its alpha.
    /// </summary>
    /// <param name="color">The color to apply.
    ///             </param>
    /// <returns>The color matrix.
    ///             </returns>
    public static ColorMatrix2 CreateColorMatrix(ArgbColor3 color)
    {
        // The first three rows are all zero, so the input red, green and blue are dropped. The
        // output color comes only from the fifth row, which is the color divided by 255. Alpha
        // passes through here.
        ColorMatrix2 colorMatrix = new ColorMatrix2(new float[5][]
        {
            new float[5],
            new float[5],
            new float[5],
            new float[5]
            {
                0.0f,
                0.0f,
                0.0f,
                1f,
                0.0f
            },
            new float[5]
            {
                (float) color.Red2() / (float) byte.MaxValue,
                (float) color.Green2() / (float) byte.MaxValue,
                (float) color.Blue2() / (float) byte.MaxValue,
                0.0f,
                1f
            }
        });
        // The alpha matrix scales only the alpha entry, and this matrix has no other alpha terms,
        // so the product has an alpha factor of Alpha/255 in either multiplication order. For
        // example, alpha 51 gives 0.2.
        ColorMatrix2 alphaMatrix = ColorMatrices.CreateAlphaMatrix(color.Alpha());
        return ColorMatrix2.Multiply(colorMatrix, alphaMatrix);
    }

    /// <summary>
    /// Maps a 0..255 channel value to a fraction. Differences passed in may be negative, so -255
    /// gives -1.
    /// </summary>
    private static float ToUnit(int value)
    {
        return (float) value / (float) byte.MaxValue;
    }
}
