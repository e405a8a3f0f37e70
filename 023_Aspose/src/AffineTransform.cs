/*
 * Applies a 3x3 linear map, with an optional translation, to three-component float points in
 * place. Coordinates pass through CurveMath.Normalize both before and after the multiply.
 */
using System;

internal sealed class AffineTransform
{
    private float[] matrix;

    public AffineTransform(float[] matrix)
    {
        // Nine entries form the row-major 3x3 part, and twelve add a translation in entries 9 to
        // 11. The array is kept by reference, so later changes to it alter this transform.
        if (matrix.Length != 12 && matrix.Length != 9)
        {
            throw new ArgumentException(ResourceCache.Lookup(596707385));
        }
        this.matrix = matrix;
    }

    /// <summary>
    /// True only when every off-diagonal and translation entry is exactly zero and CurveMath.IsOne
    /// accepts each diagonal entry.
    /// </summary>
    public bool IsAxisAligned()
    {
        if (Math.Abs(matrix[1]) > 0f || Math.Abs(matrix[2]) > 0f || Math.Abs(matrix[3]) > 0f
            || Math.Abs(matrix[5]) > 0f || Math.Abs(matrix[6]) > 0f || Math.Abs(matrix[7]) > 0f
            || (matrix.Length == 12 && (Math.Abs(matrix[9]) > 0f || Math.Abs(matrix[10]) > 0f || Math.Abs(matrix[11]) > 0f)))
        {
            return false;
        }

        if (!CurveMath.IsOne(matrix[0]) || !CurveMath.IsOne(matrix[4]) || !CurveMath.IsOne(matrix[8]))
        {
            return false;
        }
        return true;
    }

    public void TransformPoint(float[] point)
    {
        float x = CurveMath.Normalize(point[0]);
        float y = CurveMath.Normalize(point[1]);
        float z = CurveMath.Normalize(point[2]);
        float[] m = matrix;
        // Row i of the matrix gives output i. With [2,0,0, 0,1,0, 0,0,1, 5,0,0], the point (1,2,3)
        // becomes (7,2,3).
        float resultX = m[0] * x + m[1] * y + m[2] * z;
        float resultY = m[3] * x + m[4] * y + m[5] * z;
        float resultZ = m[6] * x + m[7] * y + m[8] * z;
        if (m.Length == 12)
        {
            resultX += m[9];
            resultY += m[10];
            resultZ += m[11];
        }
        point[0] = CurveMath.Normalize(resultX);
        point[1] = CurveMath.Normalize(resultY);
        point[2] = CurveMath.Normalize(resultZ);
    }
}
