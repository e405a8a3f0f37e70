using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Runtime.ConstrainedExecution;

/// <summary>
/// The <see cref="AffineMatrix"/> class represents an affine transformation matrix.
/// </summary>
public sealed class AffineMatrix : ICloneable
{
    /// <summary>
    /// The layout is [ScaleX, ShearY, ShearX, ScaleY, TranslateX, TranslateY], i.e. rows [a b], [c
    /// d], [e f] for a row vector [x y 1]. The array always has 6 entries.
    /// </summary>
    private double[] elements;

    /// <summary>
    /// Initializes a new instance of the <see cref="AffineMatrix"/> class as the identity matrix.
    /// </summary>
    public AffineMatrix()
    {
        elements = new double[6] { 1, 0, 0, 1, 0, 0 };
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AffineMatrix"/> class with the specified elements.
    /// </summary>
    /// <param name="values">The array with the elements</param>
    public AffineMatrix(double[] values)
    {
        if (values.Length != 6)
        {
            throw new ArgumentException();
        }
        // The caller's array is kept, not copied, so later writes to it change this matrix.
        elements = values;
    }

    /// <summary>
    /// Gets or sets the first element of the first row of the matrix.
    /// </summary>
    public double ScaleX()
    {
        return elements[0];
    }

    /// <summary>
    /// Gets or sets the first element of the first row of the matrix.
    /// </summary>
    public void ScaleX(double value)
    {
        elements[0] = value;
    }

    /// <summary>
    /// Gets or sets the second element of the first row of the matrix.
    /// </summary>
    public double ShearY()
    {
        return elements[1];
    }

    /// <summary>
    /// Gets or sets the second element of the first row of the matrix.
    /// </summary>
    public void ShearY(double value)
    {
        elements[1] = value;
    }

    /// <summary>
    /// Gets or sets the first element of the second row of the matrix.
    /// </summary>
    public double ShearX()
    {
        return elements[2];
    }

    /// <summary>
    /// Gets or sets the first element of the second row of the matrix.
    /// </summary>
    public void ShearX(double value)
    {
        elements[2] = value;
    }

    /// <summary>
    /// Gets or sets the second element of the second row of the matrix.
    /// </summary>
    public double ScaleY()
    {
        return elements[3];
    }

    /// <summary>
    /// Gets or sets the second element of the second row of the matrix.
    /// </summary>
    public void ScaleY(double value)
    {
        elements[3] = value;
    }

    /// <summary>
    /// Gets or sets the first element of the third row of the matrix.
    /// </summary>
    public double TranslateX()
    {
        return elements[4];
    }

    /// <summary>
    /// Gets or sets the first element of the third row of the matrix.
    /// </summary>
    public void TranslateX(double value)
    {
        elements[4] = value;
    }

    /// <summary>
    /// Gets or sets the second element of the third row of the matrix.
    /// </summary>
    public double TranslateY()
    {
        return elements[5];
    }

    /// <summary>
    /// Gets or sets the second element of the third row of the matrix.
    /// </summary>
    public void TranslateY(double value)
    {
        elements[5] = value;
    }

    /// <summary>
    /// Transforms the specified point.
    /// </summary>
    /// <param name="x">The x-coordinate of the point</param>
    /// <param name="y">The y-coordinate of the point</param>
    /// <param name="resultX">The x-coordinate of the transformed point</param>
    /// <param name="resultY">The y-coordinate of the transformed point</param>
    public void TransformPoint(double x, double y, out double resultX, out double resultY)
    {
        // x' = a*x + c*y + e. E.g. ScaleX 2 and TranslateX 3 map (1,1) to (5,1).
        resultX = ScaleX() * x + ShearX() * y + TranslateX();
        resultY = ShearY() * x + ScaleY() * y + TranslateY();
    }

    /// <summary>
    /// Inverse transforms the specified point.
    /// </summary>
    /// <param name="x">The x-coordinate of the point</param>
    /// <param name="y">The y-coordinate of the point</param>
    /// <param name="resultX">The x-coordinate of the transformed point</param>
    /// <param name="resultY">The y-coordinate of the transformed point</param>
    public void InverseTransformPoint(double x, double y, out double resultX, out double resultY)
    {
        // Both coordinates divide by the determinant ScaleX*ScaleY - ShearX*ShearY. For a singular
        // matrix, double division yields infinity or NaN, not an exception.
        resultX = (ScaleY() * x - ShearX() * y + ShearX() * TranslateY() - ScaleY() * TranslateX()) / (ScaleX() * ScaleY() - ShearX() * ShearY());
        resultY = (ScaleX() * y - ShearY() * x + ShearY() * TranslateX() - ScaleX() * TranslateY()) / (ScaleX() * ScaleY() - ShearX() * ShearY());
    }

    /// <summary>
    /// Inverse transforms the specified point, ignoring the translation.
    /// </summary>
    /// <param name="x">The x-coordinate of the point</param>
    /// <param name="y">The y-coordinate of the point</param>
    /// <param name="resultX">The x-coordinate of the transformed point</param>
    /// <param name="resultY">The y-coordinate of the transformed point</param>
    public void InverseTransformVector(double x, double y, out double resultX, out double resultY)
    {
        // Same determinant as InverseTransformPoint but without the translation terms, so it maps
        // directions and distances, not positions.
        resultX = (ScaleY() * x - ShearX() * y) / (ScaleX() * ScaleY() - ShearX() * ShearY());
        resultY = (ScaleX() * y - ShearY() * x) / (ScaleX() * ScaleY() - ShearX() * ShearY());
    }

    /// <summary>
    /// Transforms the specified point, ignoring the translation.
    /// </summary>
    /// <param name="x">The x-coordinate of the point</param>
    /// <param name="y">The y-coordinate of the point</param>
    /// <param name="resultX">The x-coordinate of the transformed point</param>
    /// <param name="resultY">The y-coordinate of the transformed point</param>
    public void TransformVector(double x, double y, out double resultX, out double resultY)
    {
        resultX = ScaleX() * x + ShearX() * y;
        resultY = ShearY() * x + ScaleY() * y;
    }

    /// <summary>
    /// Returns a matrix that is the product of the current matrix
    /// and another matrix.
    /// </summary>
    /// <param name="matrix">The right-hand matrix for multiplication</param>
    public AffineMatrix Multiply(AffineMatrix matrix)
    {
        // The result applies this matrix first and the argument second (p * this * matrix). E.g.
        // translate (1,0) then scale 2 sends (0,0) to (2,0).
        AffineMatrix result = new AffineMatrix();
        result.ScaleX(ScaleX() * matrix.ScaleX() + ShearY() * matrix.ShearX());
        result.ShearY(ScaleX() * matrix.ShearY() + ShearY() * matrix.ScaleY());
        result.ShearX(ShearX() * matrix.ScaleX() + ScaleY() * matrix.ShearX());
        result.ScaleY(ShearX() * matrix.ShearY() + ScaleY() * matrix.ScaleY());
        // The translation row is multiplied by the argument's linear part before the argument's
        // own translation is added.
        result.TranslateX(TranslateX() * matrix.ScaleX() + TranslateY() * matrix.ShearX() + matrix.TranslateX());
        result.TranslateY(TranslateX() * matrix.ShearY() + TranslateY() * matrix.ScaleY() + matrix.TranslateY());
        return result;
    }

    /// <summary>
    /// Gets an array containing the elements of the matrix.
    /// </summary>
    public double[] ToArray()
    {
        // Returns a copy; writing to it does not change this matrix.
        return (double[])elements.Clone();
    }

    /// <summary>
    /// Gets an item from the matrix.
    /// </summary>
    /// <param name="index">The index of the item</param>
    public double this[int index]
    {
        get
        {
            // Indexes follow the elements layout; anything outside 0..5 throws
            // IndexOutOfRangeException.
            return elements[index];
        }
    }

    #region ICloneable implementation

    object ICloneable.Clone()
    {
        // The array is copied, so the clone and this matrix never share storage.
        return new AffineMatrix((double[])elements.Clone());
    }

    #endregion
}
