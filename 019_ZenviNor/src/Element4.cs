using System;

/// <summary>
/// Holds a 2×2 matrix, three scale values and two flags, and builds 3D affine matrices from them.
/// </summary>
internal sealed class Element4
{
    private float[,] affineMatrix;

    private float pixelResolutionX;

    private float pixelResolutionY;

    private float pixelResolutionZ;

    private bool irregularResolutionInX;

    private bool irregularResolutionInY;

    public Element4() => this.affineMatrix = new float[2, 2];

    /// <summary>
    /// Returns the pixel resolution along world X-axis.
    /// </summary>
    /// <returns>Pixel resolution for X-axis.</returns>
    public float GetThickness() => this.pixelResolutionX;

    /// <summary>
    /// Sets the pixel resolution along world X-axis.
    /// </summary>
    /// <param name="value">Pixel resolution for X-axis.</param>
    public void SetThickness(float value) => this.pixelResolutionX = value;

    /// <summary>
    /// Returns the pixel resolution along world Y-axis.
    /// </summary>
    /// <returns>Pixel resolution for Y-axis.</returns>
    public float GetOffset() => this.pixelResolutionY;

    /// <summary>
    /// Sets the pixel resolution along world Y-axis.
    /// </summary>
    /// <param name="value">Pixel resolution for Y-axis.</param>
    public void SetOffset(float value) => this.pixelResolutionY = value;

    /// <summary>
    /// Returns the pixel resolution along world Z-axis.
    /// </summary>
    /// <returns>Pixel resolution for Z-axis.</returns>
    public float GetHeight() => this.pixelResolutionZ;

    /// <summary>
    /// Sets the pixel resolution along world Z-axis.
    /// </summary>
    /// <param name="value">Pixel resolution for Z-axis.</param>
    public void SetHeight(float value) => this.pixelResolutionZ = value;

    public bool GetIsVisible() => this.irregularResolutionInX;

    public void SetIsVisible(bool value) => this.irregularResolutionInX = value;

    public bool GetIsClosed() => this.irregularResolutionInY;

    public void SetIsClosed(bool value) => this.irregularResolutionInY = value;

    /// <summary>
    /// A nonzero height always makes this false; otherwise true when both off-diagonal terms are
    /// zero or both diagonal terms are zero.
    /// </summary>
    public bool IsAxisAligned()
    {
        if (this.GetHeight() != 0)
        {
            return false;
        }
        // IsSignedEqual is true only when both arguments are exactly zero, so this tests for a
        // zero off-diagonal.
        if (IsSignedEqual(this.affineMatrix[0, 1], this.affineMatrix[1, 0]))
        {
            return true;
        }
        return IsSignedEqual(this.affineMatrix[0, 0], this.affineMatrix[1, 1]);
    }

    public void SetMatrix(float m00, float m01, float m10, float m11)
    {
        this.affineMatrix[0, 0] = m00;
        this.affineMatrix[0, 1] = m01;
        this.affineMatrix[1, 0] = m10;
        this.affineMatrix[1, 1] = m11;
    }

    public AffineMatrix3 ToMatrix3D()
    {
        AffineMatrix3 matrix = new AffineMatrix3();
        // The 2×2 block is embedded in the upper-left of a 3×3 with 1 in the last diagonal slot.
        matrix.SetElements(this.affineMatrix[0, 0], this.affineMatrix[0, 1], 0, this.affineMatrix[1, 0], this.affineMatrix[1, 1], 0, 0, 0, 1);
        return matrix;
    }

    /// <summary>
    /// Returns an affine transformation in world coordinate system.
    /// </summary>
    /// <returns>Affine transformation in world coordinate system.</returns>
    public AffineMatrix3 ToScaledMatrix()
    {
        return GetScaleMatrix(this.GetThickness(), this.GetOffset(), this.GetHeight());
    }

    public AffineMatrix3 ToFullMatrix()
    {
        // The scale matrix is multiplied by the embedded 2×2 matrix, so changing the operand order
        // changes the result whenever Multiply is not commutative for these inputs.
        AffineMatrix3 affineMatrix = this.ToScaledMatrix();
        AffineMatrix3 matrix = this.ToMatrix3D();

        affineMatrix.Multiply(matrix);
        return affineMatrix;
    }

    public Element4 Clone()
    {
        Element4 clone = new Element4();
        // Array.Copy over a rectangular array copies all four cells in row-major order.
        Array.Copy(this.affineMatrix, clone.affineMatrix, this.affineMatrix.Length);
        clone.SetThickness(this.GetThickness());
        clone.SetOffset(this.GetOffset());
        clone.SetHeight(this.GetHeight());
        clone.SetIsVisible(this.GetIsVisible());
        clone.SetIsClosed(this.GetIsClosed());
        return clone;
    }

    public bool IsEquivalentTo(Element4 other)
    {
        if (other == null)
        {
            return false;
        }
        // Exact float comparison: values differing by rounding count as different, and NaN never
        // matches itself.
        return this.affineMatrix[0, 0] == other.affineMatrix[0, 0] &&
               this.affineMatrix[0, 1] == other.affineMatrix[0, 1] &&
               this.affineMatrix[1, 0] == other.affineMatrix[1, 0] &&
               this.affineMatrix[1, 1] == other.affineMatrix[1, 1] &&
               this.GetThickness() == other.GetThickness() &&
               this.GetOffset() == other.GetOffset() &&
               this.GetHeight() == other.GetHeight() &&
               this.GetIsVisible() == other.GetIsVisible() &&
               this.GetIsClosed() == other.GetIsClosed();
    }

    private static bool IsSignedEqual(float x, float y)
    {
        // A nonzero x always yields false, even when y equals x.
        if (x == 0)
        {
            return y == 0;
        }
        return false;
    }

    /// <summary>
    /// Returns a transformation matrix for provided values
    /// </summary>
    /// <param name="scaleX">Pixel resolution along world X-axis in floating point.</param>
    /// <param name="scaleY">Pixel resolution along world Y-axis in floating point.</param>
    /// <param name="scaleZ">Pixel resolution along world Z-axis in floating point.</param>
    /// <returns>Transformation matrix for selt-defined values.</returns>
    private static AffineMatrix3 GetScaleMatrix(float scaleX, float scaleY, float scaleZ)
    {
        AffineMatrix3 scaleMatrix = new AffineMatrix3();

        // The first scale factor is X, the second is Y; for example X 2 and Y 3 give 2 and 3.
        scaleMatrix.SetScale(scaleX, scaleY);
        // A zero Z leaves the depth scale at the new matrix's default.
        if (scaleZ != 0)
        {
            scaleMatrix.SetDepthScale(scaleZ, 0);
        }
        return scaleMatrix;
    }
}
