/*
 * Holds a 3x3 color matrix, optionally followed by a translation, and applies it in place to the
 * first three channels of a pixel array. IsScaleOnly reports whether the matrix only scales the
 * three channels, with no mixing and no offset.
 */
using System;

internal sealed class AffineMatrix2
{
    private float[] values;

    public AffineMatrix2(float[] values)
    {
        // Nine values give a row-major 3x3 matrix. Twelve values add a translation in indexes 9 to
        // 11. The array is stored by reference, so later changes to the caller's array change this
        // matrix.
        if (values.Length != 12 && values.Length != 9)
        {
            throw new ArgumentException(@"Needs 12 or 9 values to compose a 3x3 matrix with a translation.");
        }

        this.values = values;
    }

    public bool IsScaleOnly()
    {
        // Any nonzero entry off the diagonal (indexes 1, 2, 3, 5, 6 and 7), or any nonzero
        // translation entry, means the matrix mixes or offsets channels.
        if (global::System.Math.Abs(this.values[1]) > 0.0f || global::System.Math.Abs(this.values[2]) > 0.0f
            || global::System.Math.Abs(this.values[3]) > 0.0f || global::System.Math.Abs(this.values[5]) > 0.0f
            || global::System.Math.Abs(this.values[6]) > 0.0f || global::System.Math.Abs(this.values[7]) > 0.0f
            || (this.values.Length == 12 && (global::System.Math.Abs(this.values[9]) > 0.0f || global::System.Math.Abs(this.values[10]) > 0.0f
            || global::System.Math.Abs(this.values[11]) > 0.0f)))
        {
            return false;
        }

        // Diagonal check.
        if (!ColorMath.clsk(this.values[0]) || !ColorMath.clsk(this.values[4]) || !ColorMath.clsk(this.values[8]))
        {
            return false;
        }

        return true;
    }

    public void TransformPoint(float[] pixel)
    {
        float r = ColorMath.clsm(pixel[0]);
        float g = ColorMath.clsm(pixel[1]);
        float b = ColorMath.clsm(pixel[2]);

        var m = this.values;
        // Each output channel is one matrix row multiplied with the (r, g, b) values from clsm;
        // for example, row 0 = (1, 0, 0) copies r into tmpR.
        float tmpR = m[0] * r + m[1] * g + m[2] * b;
        float tmpG = m[3] * r + m[4] * g + m[5] * b;
        float tmpB = m[6] * r + m[7] * g + m[8] * b;
        if (m.Length == 12)
        {
            tmpR += m[9];
            tmpG += m[10];
            tmpB += m[11];
        }

        // The results go back into the same array, so any elements after index 2, such as alpha,
        // are left untouched.
        pixel[0] = ColorMath.clsm(tmpR);
        pixel[1] = ColorMath.clsm(tmpG);
        pixel[2] = ColorMath.clsm(tmpB);
    }
}
