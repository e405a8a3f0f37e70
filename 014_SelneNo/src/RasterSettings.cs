/// <summary>
/// Holds rasterization settings as get/set pairs over private fields, on top of
/// VectorRasterizationOptions. Most setters only store the value. SetScale also marks the settings
/// dirty, and ApplyDirty sets the dirty flag and moves rasterState to Undefined when true or to
/// Default when false. Callback is a public field of the nested StatusHandler delegate type.
/// </summary>
[Label]
internal sealed class RasterSettings : SelneNo.ImageOptions.VectorRasterizationOptions, IStringArray
{
    private RotationAngles renderSettings = new RotationAngles();
    /// <summary>
    /// Starts as an empty array, not null; values and outputPath start null.
    /// </summary>
    private string[] excludedNames = new string[0];
    private bool enabled = true;
    private float scale = 0.9948f;
    private DisplaySettings drawingContext = new DisplaySettings();
    private RasterMode rasterMode;
    private RasterState rasterState;
    private string[] values;
    private bool dirty;
    private string outputPath;
    private LineCapSettings palette;
    private bool suppressed;
    public StatusHandler Callback;

    public float GetScale()
    {
        return scale;
    }

    /// <summary>
    /// Unlike ApplyDirty, this sets dirty without touching rasterState, so dirty can be true while
    /// rasterState is still Default.
    /// </summary>
    public void SetScale(float value)
    {
        scale = value;
        dirty = true;
    }

    public LineCapSettings GetPalette()
    {
        return palette;
    }

    public void SetPalette(LineCapSettings value)
    {
        palette = value;
    }

    public RotationAngles GetRenderSettings()
    {
        return renderSettings;
    }

    public void SetRenderSettings(RotationAngles value)
    {
        renderSettings = value;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    /// <summary>
    /// Returns the stored array itself, so a caller that changes its elements changes these
    /// settings.
    /// </summary>
    public string[] GetExcludedNames()
    {
        return excludedNames;
    }

    public void SetExcludedNames(string[] value)
    {
        excludedNames = value;
    }

    public string[] GetValues()
    {
        return values;
    }

    public void SetValues(string[] value)
    {
        values = value;
    }

    public RasterMode GetRasterMode()
    {
        return rasterMode;
    }

    public void SetRasterMode(RasterMode value)
    {
        rasterMode = value;
    }

    /// <summary>
    /// rasterState holds the enum's default value until ApplyDirty or SetRasterState assigns it.
    /// </summary>
    internal RasterState GetRasterState()
    {
        return rasterState;
    }

    internal void SetRasterState(RasterState value)
    {
        rasterState = value;
    }

    public bool IsDirty()
    {
        return dirty;
    }

    public void ApplyDirty(bool value)
    {
        dirty = value;

        if (value)
        {
            rasterState = RasterState.Undefined;
        }
        else
        {
            rasterState = RasterState.Default;
        }
    }

    public string GetOutputPath()
    {
        return outputPath;
    }

    public void SetOutputPath(string value)
    {
        outputPath = value;
    }

    public DisplaySettings GetDrawingContext()
    {
        return drawingContext;
    }

    public void SetDrawingContext(DisplaySettings value)
    {
        drawingContext = value;
    }

    public bool IsSuppressed()
    {
        return suppressed;
    }

    public void SetSuppressed(bool value)
    {
        suppressed = value;
    }

    public delegate void StatusHandler(RenderResultBuffer sender);
}
