/*
 * Stores two shear angles in degrees as opt-in JSON fields, and builds a GDI+ matrix whose shear
 * factors are the tangents of those angles.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ShearTransform : TransformBase
{
    /// <summary>
    /// The angleX.
    /// </summary>
    [JsonProperty]
    private float angleX;

    /// <summary>
    /// The angle Y.
    /// </summary>
    [JsonProperty]
    private float angleY;

    public ShearTransform(float angleX, float angleY)
    {
        this.SetAngleX(angleX);
        this.SetAngleY(angleY);
    }

    #region Public Properties

    internal override System.Drawing.Drawing2D.Matrix ToMatrix()
    {
        System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix();
        // Degrees are turned into radians before Tan, e.g. 45 gives a factor of 1 and 0 gives
        // none. Angles near 90 produce very large factors.
        float shearX = (float)System.Math.Tan(this.GetAngleX() / 180 * System.Math.PI);
        float shearY = (float)System.Math.Tan(this.GetAngleY() / 180 * System.Math.PI);
        // A fresh identity matrix is sheared, so each call returns an independent matrix.
        matrix.Shear(shearX, shearY);
        return matrix;
    }

    /// <summary>
    /// Returns angleX
    /// </summary>
    /// <returns>The angle X.</returns>
    public float GetAngleX()
    {
        return this.angleX;
    }

    public void SetAngleX(float value)
    {
        this.angleX = value;
    }

    /// <summary>
    /// Returns angleY.
    /// </summary>
    /// <returns>The angle Y.</returns>
    public float GetAngleY()
    {
        return this.angleY;
    }

    public void SetAngleY(float value)
    {
        this.angleY = value;
    }

    #endregion
}
