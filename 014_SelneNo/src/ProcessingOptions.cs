/// <summary>
/// Holds one process-wide set of numeric and boolean processing settings. The static constructor
/// creates the only instance, and the private constructor stops others from being made, so every
/// GetInstance caller shares it. Defaults are enabled, smoothing, clipping and antialiasing true,
/// verbose false, epsilon 0.01, threshold 10, scale 2, ratio 5, gamma 1 and maxValue 100. Each
/// setter assigns its field directly, with no range check and no locking, so a change made through
/// any caller is seen by all the others.
/// </summary>
internal sealed class ProcessingOptions
{
    private static ProcessingOptions instance;

    private double epsilon;

    private double threshold;

    private double scale;

    private double ratio;

    private bool enabled;

    private bool smoothing;

    private bool clipping;

    private bool antialiasing;

    private bool verbose;

    private double gamma;

    private double maxValue;

    static ProcessingOptions()
    {
        instance = new ProcessingOptions();
    }

    private ProcessingOptions()
    {
        enabled = true;
        smoothing = true;
        epsilon = 0.01;
        threshold = 10.0;
        scale = 2.0;
        ratio = 5.0;
        clipping = true;
        antialiasing = true;
        verbose = false;
        gamma = 1.0;
        maxValue = 100.0;
    }

    public static ProcessingOptions GetInstance()
    {
        return instance;
    }

    public double GetGamma()
    {
        return gamma;
    }

    public void SetGamma(double value)
    {
        gamma = value;
    }

    public double GetMaxValue()
    {
        return maxValue;
    }

    public void SetMaxValue(double value)
    {
        maxValue = value;
    }

    public double GetEpsilon()
    {
        return epsilon;
    }

    public void SetEpsilon(double value)
    {
        epsilon = value;
    }

    public double GetThreshold()
    {
        return threshold;
    }

    public void SetThreshold(double value)
    {
        threshold = value;
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        scale = value;
    }

    public double GetRatio()
    {
        return ratio;
    }

    public void SetRatio(double value)
    {
        ratio = value;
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

    public bool GetClipping()
    {
        return clipping;
    }

    public void SetClipping(bool value)
    {
        clipping = value;
    }

    public bool GetAntialiasing()
    {
        return antialiasing;
    }

    public void SetAntialiasing(bool value)
    {
        antialiasing = value;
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
