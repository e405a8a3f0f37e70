/*
 * Holds a 2×3 affine matrix as six doubles [m11, m12, m21, m22, dx, dy] and caches values derived
 * from it in fields: rotation, scale, shear, translation, a normalized copy, a flag and a
 * determinant. Both paths that replace the array, the constructor and SetMatrix, call Update,
 * which recomputes all of them at once; the getters only return the cached results. Editing the
 * array returned by GetMatrix, or the one passed to SetMatrix, after the call skips Update and
 * leaves the cached values stale.
 */
using System;

using SelneNo;

[LabelAttribute]
internal sealed class AffineMatrix4
{
    private double[] matrix;

    private bool isIdentity;

    private double rotation;

    private PointF scale;

    private PointF shear;

    private PointF translation;

    private double[] normalizedMatrix;

    private double determinant;

    public AffineMatrix4()
    {
        // Starts as the identity: m11 and m22 are 1, and the shear and translation terms are 0.
        matrix = new double[6];
        matrix[0] = 1.0;
        matrix[3] = 1.0;
        Update();
    }

    public double[] GetMatrix()
    {
        return matrix;
    }

    public void SetMatrix(double[] value)
    {
        if (value.Length != 6)
        {
            throw new PsdFormatException2(StringTable.GetString(1522752315));
        }
        // Stores the caller's array itself, not a copy.
        matrix = value;
        Update();
    }

    public bool IsIdentity()
    {
        return isIdentity;
    }

    private void SetIsIdentity(bool value)
    {
        isIdentity = value;
    }

    public double GetRotation()
    {
        return rotation;
    }

    private void SetRotation(double value)
    {
        rotation = value;
    }

    public PointF GetScale()
    {
        return scale;
    }

    private void SetScale(PointF value)
    {
        scale = value;
    }

    public PointF GetShear()
    {
        return shear;
    }

    private void SetShear(PointF value)
    {
        shear = value;
    }

    public PointF GetTranslation()
    {
        return translation;
    }

    private void SetTranslation(PointF value)
    {
        translation = value;
    }

    public double[] GetNormalizedMatrix()
    {
        return normalizedMatrix;
    }

    private void SetNormalizedMatrix(double[] value)
    {
        normalizedMatrix = value;
    }

    public double GetDeterminant()
    {
        return determinant;
    }

    private void SetDeterminant(double value)
    {
        determinant = value;
    }

    /// <summary>
    /// Decomposes the matrix from its first row when that row is non-zero, otherwise from its
    /// second row; when all four linear terms are zero, rotation, scale and shear stay 0. Example:
    /// [0, 1, -1, 0, 5, 7] has row norm 1 and m12 &gt; 0, so rotation is acos(0) = π/2, scale is
    /// (1, det/1 = 1), shear X is atan(0) = 0, and translation is (5, 7).
    /// </summary>
    private void Update()
    {
        double m11 = matrix[0];
        double m12 = matrix[1];
        double m21 = matrix[2];
        double m22 = matrix[3];
        double dx = matrix[4];
        double dy = matrix[5];
        double det = m11 * m22 - m12 * m21;
        PointF translationPoint = new PointF((float)dx, (float)dy);
        double angle = 0.0;
        PointF scalePoint = default(PointF);
        PointF shearPoint = default(PointF);
        if (m11 != 0.0 || m12 != 0.0)
        {
            double rowNorm = Math.Sqrt(m11 * m11 + m12 * m12);
            // The sign of m12 picks the half-turn, since Acos alone only spans 0 to π.
            angle = ((m12 > 0.0) ? Math.Acos(m11 / rowNorm) : (-Math.Acos(m11 / rowNorm)));
            scalePoint.X = (float)rowNorm;
            scalePoint.Y = (float)(det / rowNorm);
            shearPoint.X = (float)Math.Atan((m11 * m21 + m12 * m22) / (rowNorm * rowNorm));
            shearPoint.Y = 0f;
        }
        else if (m21 != 0.0 || m22 != 0.0)
        {
            double columnNorm = Math.Sqrt(m21 * m21 + m22 * m22);
            angle = 1.5707963267948966 - ((m22 > 0.0) ? Math.Acos(0.0 - m21 / columnNorm) : (0.0 - Math.Acos(m21 / columnNorm)));
            scalePoint.X = (float)(det / columnNorm);
            scalePoint.Y = (float)columnNorm;
            shearPoint.X = 0f;
            shearPoint.Y = (float)Math.Atan((m11 * m21 + m12 * m22) / (columnNorm * columnNorm));
        }
        SetRotation(angle);
        SetScale(scalePoint);
        SetShear(shearPoint);
        SetTranslation(translationPoint);
        // UpdateIsIdentity reads the normalized matrix, so UpdateNormalizedMatrix must run before
        // it.
        UpdateNormalizedMatrix();
        UpdateIsIdentity();
        UpdateDeterminant();
    }

    private void UpdateDeterminant()
    {
        SetDeterminant(TextLayoutHelper.ComputeScale(matrix));
    }

    private void UpdateIsIdentity()
    {
        double[] array = GetNormalizedMatrix();
        SetIsIdentity(!(Math.Abs(array[0] - 1.0) < 0.0001) || !(Math.Abs(array[1]) < 0.0001) || !(Math.Abs(array[2]) < 0.0001) || !(Math.Abs(array[3] - 1.0) < 0.0001));
    }

    /// <summary>
    /// Divides the four linear terms by the factor from TextLayoutHelper.ComputeScale and snaps any
    /// result within 0.0001 of 1 to exactly 1; dx and dy are copied unscaled.
    /// </summary>
    private void UpdateNormalizedMatrix()
    {
        double[] array = new double[6];
        float factor = TextLayoutHelper.ComputeScale(matrix);
        for (int i = 0; i < 4; i++)
        {
            array[i] = matrix[i] / factor;
            if (Math.Abs(array[i] - 1.0) < 0.0001)
            {
                array[i] = 1.0;
            }
        }
        array[4] = matrix[4];
        array[5] = matrix[5];
        SetNormalizedMatrix(array);
    }
}
