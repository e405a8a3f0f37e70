/// <summary>
/// Holds a pair of scale factors. Inherits <see cref="ContextBase3"/>
/// </summary>
internal sealed class ScaledDimension : ContextBase3
{
    private float scaleX;
    private float scaleY;

    /// <summary>
    /// Gets a value indicating whether flag 13 is set
    /// </summary>
    public bool IsEnabled() => IsFlagSet(13);

    /// <summary>
    /// Gets the scale along X
    /// </summary>
    public float GetScaleX()
    {
        return this.scaleX;
    }

    /// <summary>
    /// Sets the scale along X
    /// </summary>
    public void SetScaleX(float value)
    {
        this.scaleX = value;
    }

    /// <summary>
    /// Gets the scale along Y
    /// </summary>
    public float GetScaleY()
    {
        return this.scaleY;
    }

    /// <summary>
    /// Sets the scale along Y
    /// </summary>
    public void SetScaleY(float value)
    {
        this.scaleY = value;
    }
}
