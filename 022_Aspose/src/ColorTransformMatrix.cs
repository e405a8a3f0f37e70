/*
 * Applies a 3×3 color matrix, with an optional offset column, to three-component vectors in place.
 */
using System;

internal sealed class ColorTransformMatrix
{
    private float[] _matrix3X4;

    /// <summary>
    /// Accepts 9 values (row-major 3×3) or 12 (the 3×3 followed by one offset per output); any
    /// other length throws. The caller's array is kept, not copied, so later changes to it alter
    /// this transform.
    /// </summary>
    public ColorTransformMatrix(float[] matrix)
    {
        if (matrix.Length != 12 && matrix.Length != 9)
        {
            throw new ArgumentException(StringTable.DecodeString(2109584392));
        }

        _matrix3X4 = matrix;
    }

    /// <summary>
    /// Determines whether is scale matrix.
    /// </summary>
    /// <returns>
    /// True if matrix is scale otherwise false.
    /// </returns>
    public bool IsIdentityScale()
    {
        // Any nonzero entry at indices 1, 2, 3, 5, 6 or 7, or any nonzero offset in a 12-value
        // matrix, rules out a pure per-channel scale; the diagonal 0, 4, 8 must then pass
        // ColorMath3.inq.
        if (System.Math.Abs(_matrix3X4[1]) > 0
            || System.Math.Abs(_matrix3X4[2]) > 0
            || System.Math.Abs(_matrix3X4[3]) > 0
            || System.Math.Abs(_matrix3X4[5]) > 0
            || System.Math.Abs(_matrix3X4[6]) > 0
            || System.Math.Abs(_matrix3X4[7]) > 0
            || (_matrix3X4.Length == 12
                && (System.Math.Abs(_matrix3X4[9]) > 0
                    || System.Math.Abs(_matrix3X4[10]) > 0
                    || System.Math.Abs(_matrix3X4[11]) > 0)))
        {
            return false;
        }

        if (!ColorMath3.inq(_matrix3X4[0]) || !ColorMath3.inq(_matrix3X4[4]) || !ColorMath3.inq(_matrix3X4[8]))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Transform vector
    /// </summary>
    /// <param name="vector">Source vector.</param>
    public void TransformPoint(float[] vector)
    {
        float inX = ColorMath3.inr(vector[0]);
        float inY = ColorMath3.inr(vector[1]);
        float inZ = ColorMath3.inr(vector[2]);
        // Row r uses entries 3r to 3r+2. For example, with diagonal 2, 3, 1, offsets 0.1, 0, 0 and
        // input (x, y, z) after inr, the outputs before the final inr are (2x+0.1, 3y, z).
        float outX = _matrix3X4[0] * inX + _matrix3X4[1] * inY + _matrix3X4[2] * inZ;
        float outY = _matrix3X4[3] * inX + _matrix3X4[4] * inY + _matrix3X4[5] * inZ;
        float outZ = _matrix3X4[6] * inX + _matrix3X4[7] * inY + _matrix3X4[8] * inZ;

        if (_matrix3X4.Length == 12)
        {
            outX += _matrix3X4[9];
            outY += _matrix3X4[10];
            outZ += _matrix3X4[11];
        }

        vector[0] = ColorMath3.inr(outX);
        vector[1] = ColorMath3.inr(outY);
        vector[2] = ColorMath3.inr(outZ);
    }
}
