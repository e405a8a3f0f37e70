using System;

#region Using Directives

using Aspose.PSD.CoreExceptions.ImageFormats;

using PointF = Aspose.PSD.PointF;

#endregion

/// <summary>
/// Class which represents affine transformation matrix.
/// </summary>
internal sealed class Matrix2
{
    /// <summary>
    /// Matrix elements collection
    /// </summary>
    private double[] elements;

    /// <summary>
    /// Flag stored by the identity check.
    /// </summary>
    private bool _isIdentity;

    /// <summary>
    /// Rotation angle in radians.
    /// </summary>
    private double _angle;

    /// <summary>
    /// Class constructor.
    /// </summary>
    public Matrix2()
    {
        // Elements are laid out as m00, m01, m10, m11, then the offset at 4 and 5. Setting 0 and 3
        // to one starts from the identity transform with no offset, and Decompose fills every
        // derived property from it.
        elements = new double[6];
        elements[0] = 1.0;
        elements[3] = 1.0;
        Decompose();
    }

    #region Properties

    /// <summary>
    /// Gets or sets elements collection associated with matrix
    /// </summary>
    public double[] Elements
    {
        get
        {
            return elements;
        }
        set
        {
            // Only a six-element array is accepted, because Decompose reads indices 0 to 5
            // directly.
            if (value.Length != 6)
            {
                throw new PsdImageArgumentException(StringTable.DecodeString(2109637337));
            }
            // The array is stored as given, not copied. Writing into it later does not refresh the
            // derived properties; only assigning through this setter does.
            elements = value;
            Decompose();
        }
    }

    /// <summary>
    /// Gets the flag set when the normalized matrix differs from the identity matrix.
    /// </summary>
    public bool IsIdentity
    {
        get
        {
            return _isIdentity;
        }

        private set
        {
            _isIdentity = value;
        }
    }

    /// <summary>
    /// Get or set value of rotation angle in radians.
    /// </summary>
    public double Angle
    {
        get
        {
            return _angle;
        }

        private set
        {
            _angle = value;
        }
    }

    /// <summary>
    /// Get or sets value of scale.
    /// </summary>
    public PointF Scale { get; private set; }

    /// <summary>
    /// Gets or sets value of translation.
    /// </summary>
    public PointF Translation { get; private set; }

    /// <summary>
    /// Gets or set value of shear.
    /// </summary>
    public PointF Shear { get; private set; }

    /// <summary>
    /// Gets or set normalized elements.
    /// </summary>
    public double[] NormalizedElements { get; private set; }

    /// <summary>
    /// Gets or sets the magnitude of the matrix.
    /// </summary>
    public double Magnitude { get; private set; }

    #endregion

    #region Private methods

    /// <summary>
    /// Calculate transformation parameters such as scale, angle, translation, shear, normalized matrix and magnitude.
    /// </summary>
    private void Decompose()
    {
        // Extract the coefficients we need. 
        double m00 = elements[0];
        double m01 = elements[1];
        double m10 = elements[2];
        double m11 = elements[3];
        double m20 = elements[4];
        double m21 = elements[5];

        // This is the determinant of the 2x2 linear part. Its sign carries any reflection into the
        // second scale component.
        double det = m00 * m11 - m01 * m10;
        var translate = new PointF((float)m20, (float)m21);

        double angle = 0.0;
        PointF nonuniformScale = PointF.Empty;
        var shear = PointF.Empty;
        // The first row drives the decomposition when it is non-zero, and the second row
        // otherwise. If both rows are zero, angle, scale and shear stay zero.
        if ((m00 != 0.0) || (m01 != 0.0))
        {
            double norm = System.Math.Sqrt((m00 * m00) + (m01 * m01));
            // Acos only returns 0..pi, so the sign of m01 picks the half-plane. For example, m00 =
            // 0 and m01 = 2 give norm 2 and angle pi/2.
            angle = (m01 > 0.0) ? System.Math.Acos(m00 / norm) : -System.Math.Acos(m00 / norm);
            nonuniformScale.X = (float)norm;
            // Rows (2,0) and (1,3) give det 6 and norm 2, so scale is (2, 3) and shear.X is
            // atan(2/4).
            nonuniformScale.Y = (float)(det / norm);
            // The tangent of the shear is the dot product of the two rows divided by the squared
            // length of the first row.
            shear.X = (float)System.Math.Atan((m00 * m10 + m01 * m11) / (norm * norm));
            shear.Y = 0.0f;
        }
        else if ((m10 != 0.0) || (m11 != 0.0))
        {
            double norm = System.Math.Sqrt((m10 * m10) + (m11 * m11));
            angle = (System.Math.PI / 2) - ((m11 > 0.0) ? System.Math.Acos(-m10 / norm) : -System.Math.Acos(m10 / norm));
            nonuniformScale.X = (float)(det / norm);
            nonuniformScale.Y = (float)norm;
            shear.X = 0.0f;
            shear.Y = (float)System.Math.Atan((m00 * m10 + m01 * m11) / (norm * norm));
        }

        Angle = angle;
        Scale = nonuniformScale;
        Shear = shear;
        Translation = translate;
        // Order matters here: the identity check reads NormalizedElements, so normalization must
        // run before it.
        CalculateNormalizedMatrix();
        CheckIsIdentity();
        CalculateMagnitude();
    }

    /// <summary>
    /// Calculates the magnitude of the matrix.
    /// </summary>
    private void CalculateMagnitude()
    {
        Magnitude = ede.aclw(elements);
    }

    /// <summary>
    /// Compares the normalized matrix with the identity matrix.
    /// </summary>
    private void CheckIsIdentity()
    {
        var elems = NormalizedElements;
        // The tolerance is 0.0001 on the four linear elements only; the offset takes no part.
        IsIdentity = !((Math.Abs(elems[0] - 1d) < .0001) && (Math.Abs(elems[1]) < .0001) && (Math.Abs(elems[2]) < .0001) && (Math.Abs(elems[3] - 1d) < .0001));
    }

    /// <summary>
    /// Normalizes matrix
    /// </summary>
    private void CalculateNormalizedMatrix()
    {
        var newElements = new double[6];
        // Only the linear part is divided by this scale. The offset at 4 and 5 is copied
        // unchanged.
        float scale = ede.aclw(elements);
        for (int i = 0; i < 4; i++)
        {
            newElements[i] = elements[i] / scale;
            // Values within 0.0001 of one snap to exactly one, so float error does not upset later
            // comparisons.
            if (Math.Abs(newElements[i] - 1f) < .0001)
            {
                newElements[i] = 1f;
            }
        }

        newElements[4] = elements[4];
        newElements[5] = elements[5];
        NormalizedElements = newElements;
    }

    #endregion
}
