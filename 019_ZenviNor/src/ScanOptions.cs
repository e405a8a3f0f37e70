/// <summary>
/// Abstract holder of a tolerance, a scale and an enabled flag. Its constructor sets defaults
/// through the setters (tolerance 0.007, scale 1.15, disabled), so every subclass starts from those
/// values.
/// </summary>
internal abstract class ScanOptions : HolderBase
{
    private double tolerance;

    private double scale;

    private bool isEnabled;

    public double GetTolerance()
    {
        return tolerance;
    }

    public void SetTolerance(double a)
    {
        tolerance = a;
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double a)
    {
        scale = a;
    }

    public bool GetIsEnabled()
    {
        return isEnabled;
    }

    public void SetIsEnabled(bool a)
    {
        isEnabled = a;
    }

    protected ScanOptions()
    {
        SetTolerance(0.007);
        SetScale(1.15);
        SetIsEnabled(false);
    }
}
