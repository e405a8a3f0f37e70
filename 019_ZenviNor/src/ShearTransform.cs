/// <summary>
/// Provides a shear matrix built from angles given in degrees.
/// </summary>
internal sealed class ShearTransform : OptionProvider
{
    private float _shearX;
    private float _shearY;

    public ShearTransform(float shearX, float shearY)
    {
        this.SetShearX(shearX);
        this.SetShearY(shearY);
    }

    /// <summary>
    /// A new matrix is built on each call, so later setter changes affect only matrices created
    /// afterwards.
    /// </summary>
    internal override AffineMatrix8 GetOptions()
    {
        AffineMatrix8 matrix = new AffineMatrix8();
        // Angles in degrees are turned into radians and then tangents, so 45 gives a shear factor
        // of 1 and 0 gives 0; angles near 90 give very large factors.
        matrix.Shear(
            (float)System.Math.Tan(this.GetShearX() / 180f * System.Math.PI),
            (float)System.Math.Tan(this.GetShearY() / 180f * System.Math.PI));
        return matrix;
    }

    public float GetShearX()
    {
        return this._shearX;
    }

    public void SetShearX(float value)
    {
        this._shearX = value;
    }

    public float GetShearY()
    {
        return this._shearY;
    }

    public void SetShearY(float value)
    {
        this._shearY = value;
    }
}
