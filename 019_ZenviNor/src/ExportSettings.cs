/// <summary>
/// Holds export settings.
/// </summary>
internal sealed class ExportSettings
{
    private RenderMode template;
    private int level;
    private double tolerance;
    private bool smoothing;
    private double scale;
    private ColorClassifier context;

    /// <summary>
    /// Every setting gets a fixed starting value: the default RenderMode, level 2, tolerance 0.6,
    /// smoothing on, scale 0.2 and a new ColorClassifier.
    /// </summary>
    public ExportSettings()
    {
        SetTemplate(default(RenderMode));
        SetLevel(2);
        SetTolerance(0.6);
        SetSmoothing(true);
        SetScale(0.2);
        // In a fresh instance the field is still null here, so this branch always runs and a new
        // classifier is always built.
        if (GetContext() == null)
        {
            SetContext(new ColorClassifier());
        }
    }

    /// <summary>
    /// The parameterless constructor runs first, so the default classifier is built and then
    /// replaced by the given one. Passing null leaves the context null.
    /// </summary>
    public ExportSettings(ColorClassifier context) : this()
    {
        SetContext(context);
    }

    public RenderMode GetTemplate()
    {
        return this.template;
    }

    public void SetTemplate(RenderMode value)
    {
        this.template = value;
    }

    public int GetLevel()
    {
        return this.level;
    }

    public void SetLevel(int value)
    {
        this.level = value;
    }

    public double GetTolerance()
    {
        return this.tolerance;
    }

    public void SetTolerance(double value)
    {
        this.tolerance = value;
    }

    public bool GetSmoothing()
    {
        return this.smoothing;
    }

    public void SetSmoothing(bool value)
    {
        this.smoothing = value;
    }

    public double GetScale()
    {
        return this.scale;
    }

    public void SetScale(double value)
    {
        this.scale = value;
    }

    public ColorClassifier GetContext()
    {
        return this.context;
    }

    /// <summary>
    /// No null check is made here, so GetContext can return null after this call.
    /// </summary>
    public void SetContext(ColorClassifier value)
    {
        this.context = value;
    }
}
