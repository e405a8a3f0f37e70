using System;
using System.Drawing.Drawing2D;

/// <summary>
/// An affine transform which shears along the x and/or y axis.
/// </summary>
[Configuration(FormatKind.Object)]
internal sealed class ShearTransform : TransformBase3
{
    /// <summary>
    /// The shearing factor over the x axis.
    /// </summary>
    [Serialized]
    private float shearX;

    /// <summary>
    /// The shearing factor over the y axis.
    /// </summary>
    [Serialized]
    private float shearY;

    /// <summary>
    /// Prevents a default instance of the <see cref="ShearTransform"/> class from being created.
    /// </summary>
    [DefaultConstructor]
    private ShearTransform()
    { 
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ShearTransform"/> class.
    /// </summary>
    /// <param name="shearX">The shearing factor along the x axis.</param>
    public ShearTransform(float shearX)
        : this(shearX, shearX)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ShearTransform"/> class.
    /// </summary>
    /// <param name="shearX">The shearing factor along the x axis.</param>
    /// <param name="shearY">The shearing factor along the y axis.</param>
    public ShearTransform(float shearX, float shearY)
    {
        this.shearX = shearX;
        this.shearY = shearY;
    }

    /// <summary>
    /// Returns a gdi equivalent of the skewing transform.
    /// </summary>
    /// <returns>Gdi equivalent of the skewing transform.</returns>
    internal override Matrix BuildMatrix()
    {
        Matrix matrix = new Matrix();
        // Matrix.Shear applies both factors in one call, so a zero factor leaves its axis
        // unsheared.
        matrix.Shear(GetShearX(), GetShearY());
        return matrix;
    }

    /// <summary>
    /// Gets the x shear.
    /// </summary>
    public float GetShearX()
    {
        return this.shearX;
    }

    /// <summary>
    /// Sets the x shear.
    /// </summary>
    public void SetShearX(float value)
    {
        this.shearX = value;
    }

    /// <summary>
    /// Gets the y shear.
    /// </summary>
    public float GetShearY()
    {
        return this.shearY;
    }

    /// <summary>
    /// Sets the y shear.
    /// </summary>
    public void SetShearY(float value)
    {
        this.shearY = value;
    }
}
