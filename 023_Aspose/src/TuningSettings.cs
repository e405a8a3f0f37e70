/// <summary>
/// Holds a single process-wide set of numeric and boolean settings, created once and reached
/// through Instance(). Every getter and setter reads or writes a plain field with no validation or
/// locking, so a change made through any caller is seen by all others.
/// </summary>
internal sealed class TuningSettings
{
    /// <summary>
    /// Assigned in the static constructor, which the runtime runs before the first access, so
    /// Instance() never returns null.
    /// </summary>
    private static TuningSettings instance;

    private double tolerance;

    private double threshold;

    private double factor;

    private double padding;

    private bool enabled;

    private bool smoothing;

    private bool clamping;

    private bool invert;

    private bool verbose;

    private double scale;

    private double maxValue;

    static TuningSettings()
    {
        instance = new TuningSettings();
    }

    /// <summary>
    /// Being private, this constructor makes the static instance the only one. Tolerance,
    /// threshold, factor, padding, scale and maxValue get nonzero defaults; verbose is the only
    /// flag that starts false.
    /// </summary>
    private TuningSettings()
    {
        enabled = true;
        smoothing = true;
        tolerance = 0.01;
        threshold = 10.0;
        factor = 2.0;
        padding = 5.0;
        clamping = true;
        invert = true;
        verbose = false;
        scale = 1.0;
        maxValue = 100.0;
    }

    public static TuningSettings Instance()
    {
        return instance;
    }

    public double GetScale()
    {
        return scale;
    }

    /// <summary>
    /// Stores the value as given, so zero or negative scales are kept.
    /// </summary>
    public void SetScale(double value)
    {
        scale = value;
    }

    public double GetMaxValue()
    {
        return maxValue;
    }

    /// <summary>
    /// There is no check against the other settings; any double, including zero, replaces the
    /// maximum.
    /// </summary>
    public void SetMaxValue(double value)
    {
        maxValue = value;
    }

    public double GetTolerance()
    {
        return tolerance;
    }

    public void SetTolerance(double value)
    {
        tolerance = value;
    }

    public double GetThreshold()
    {
        return threshold;
    }

    public void SetThreshold(double value)
    {
        threshold = value;
    }

    public double GetFactor()
    {
        return factor;
    }

    public void SetFactor(double value)
    {
        factor = value;
    }

    public double GetPadding()
    {
        return padding;
    }

    public void SetPadding(double value)
    {
        padding = value;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public bool GetSmoothing()
    {
        return smoothing;
    }

    public void SetSmoothing(bool value)
    {
        smoothing = value;
    }

    public bool GetClamping()
    {
        return clamping;
    }

    public void SetClamping(bool value)
    {
        clamping = value;
    }

    public bool GetInvert()
    {
        return invert;
    }

    public void SetInvert(bool value)
    {
        invert = value;
    }

    public bool GetVerbose()
    {
        return verbose;
    }

    public void SetVerbose(bool value)
    {
        verbose = value;
    }
}
