using SelneNo;

/// <summary>
/// Holds an angle, a scale, an offset and a matrix
/// </summary>
internal sealed class TransformState
{
    /// <summary>
    /// Angle
    /// </summary>
    float angle;
    /// <summary>
    /// Scale
    /// </summary>
    float scale;
    /// <summary>
    /// Offset
    /// </summary>
    float offset;
    /// <summary>
    /// No field is initialized, so angle, scale and offset start at 0 and the matrix at null until
    /// a setter is called.
    /// </summary>
    Matrix matrix;

    /// <summary>
    /// Empty constructor
    /// </summary>
    public TransformState()
    {
    }

    /// <summary>
    /// Gets the angle
    /// </summary>
    /// <returns></returns>
    public float GetAngle()
    {
        return this.angle;
    }

    /// <summary>
    /// Sets the angle
    /// </summary>
    /// <param name="value"></param>
    public void SetAngle(float value)
    {
        this.angle = value;
    }

    /// <summary>
    /// Gets the scale
    /// </summary>
    /// <returns></returns>
    public float GetScale()
    {
        return this.scale;
    }

    /// <summary>
    /// Sets the scale
    /// </summary>
    /// <param name="value"></param>
    public void SetScale(float value)
    {
        this.scale = value;
    }

    /// <summary>
    /// Gets the offset
    /// </summary>
    /// <returns></returns>
    public float GetOffset()
    {
        return this.offset;
    }

    /// <summary>
    /// Sets the offset
    /// </summary>
    /// <param name="value"></param>
    public void SetOffset(float value)
    {
        this.offset = value;
    }

    /// <summary>
    /// Gets the matrix
    /// </summary>
    /// <returns></returns>
    public Matrix GetMatrix()
    {
        return this.matrix;
    }

    /// <summary>
    /// Sets the matrix
    /// </summary>
    /// <param name="value"></param>
    public void SetMatrix(Matrix value)
    {
        this.matrix = value;
    }

    /// <summary>
    /// The string representation of this instance
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // The labels name the scale as startAngle and the offset as virtualLengthAngle.
        return $"Circle\nangle = {this.GetAngle()}\nstartAngle = {this.GetScale()}\nvirtualLengthAngle = {this.GetOffset()}\nmatrix - {this.GetMatrix()}";
    }
}
