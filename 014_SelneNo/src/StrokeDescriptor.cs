[Tag]
internal sealed class StrokeDescriptor
{
    private float strokeWidth;

    private ArgbColor color;

    private float[] dashPattern;

    /// <summary>
    /// The constructor goes through the setters. Color and dash pattern have private setters, so
    /// only the width can change after construction.
    /// </summary>
    public StrokeDescriptor(float strokeWidth,
                            ArgbColor color,
                            float[] dashPattern)
    {
        SetStrokeWidth(strokeWidth);
        SetColor(color);
        SetDashPattern(dashPattern);
    }

    public float GetStrokeWidth()
    {
        return this.strokeWidth;
    }

    public void SetStrokeWidth(float value)
    {
        this.strokeWidth = value;
    }

    public ArgbColor GetColor()
    {
        return this.color;
    }

    private void SetColor(ArgbColor value)
    {
        this.color = value;
    }

    /// <summary>
    /// Returns the stored array itself, which is the same array the constructor received, so
    /// changes made through it show up in this descriptor.
    /// </summary>
    public float[] GetDashPattern()
    {
        return this.dashPattern;
    }

    private void SetDashPattern(float[] value)
    {
        this.dashPattern = value;
    }
}
