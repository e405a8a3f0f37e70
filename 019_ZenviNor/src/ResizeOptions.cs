/*
 * Resource layer carrying a settings object, an enabled flag and a tolerance that defaults to 0.1.
 */
using System;

[StringValueAttribute]
internal sealed class ResizeOptions : BaseLayer
{
    private alc settings;

    private bool enabled;

    private double tolerance = 0.1;

    public ResizeOptions()
    {
    }

    internal ResizeOptions(PsdResourceBlock a)
        : base(a)
    {
    }

    public override string Label()
    {
        return ResourceStrings2.GetString(-923790077);
    }

    public override int Index()
    {
        return 1097092723;
    }

    public alc GetSettings()
    {
        return settings;
    }

    public void SetSettings(alc a)
    {
        settings = a;
    }

    public double GetTolerance()
    {
        return tolerance;
    }

    public void SetTolerance(double a)
    {
        // Accepts 0.1 to 400 inclusive; anything else, such as 0.05, throws and keeps the previous
        // value.
        if (a < 0.1 || a > 400.0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923790049));
        }
        tolerance = a;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool a)
    {
        enabled = a;
    }
}
