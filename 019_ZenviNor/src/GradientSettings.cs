/// <summary>
/// Represents parameters for Exponential filter.
/// </summary>
internal sealed class GradientSettings : RenderDefaults
{
    /// <summary>
    /// The fields are named differently from the constructor parameters: radius goes to index,
    /// sigma to opacity and weight to angle.
    /// </summary>
    int index;
    double opacity;
    double angle;

    /// <summary>
    /// Initializes a new instance of the <see cref="GradientSettings"/> class.
    /// </summary>
    /// <param name="radius">Radius of filter kernel.</param>
    /// <param name="sigma">Sigma.</param>
    /// <param name="weight">Weight.</param>
    public GradientSettings(int radius, double sigma, double weight)
    {
        // Each argument is stored exactly as given, with no range checks.
        SetIndex(radius);
        SetOpacity(sigma);
        SetAngle(weight);
    }

    /// <summary>
    /// Radius of filter kernel.
    /// </summary>
    /// <value>The radius of the kernel.</value>
    public int GetIndex()
    {
        var mf = this;
        return mf.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }

    /// <summary>
    /// Sigma.
    /// </summary>
    /// <value>The sigma.</value>
    public double GetOpacity()
    {
        var mf = this;
        return mf.opacity;
    }

    public void SetOpacity(double value)
    {
        this.opacity = value;
    }

    /// <summary>
    /// Weight.
    /// </summary>
    /// <value>The weight.</value>
    public double GetAngle()
    {
        var mf = this;
        return mf.angle;
    }

    public void SetAngle(double value)
    {
        this.angle = value;
    }
}
