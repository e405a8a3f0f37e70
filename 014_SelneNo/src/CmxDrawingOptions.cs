/*
 * Holds CMX raster export settings on top of RasterExportOptions: an owner, an enabled flag and a
 * scale factor that starts at 0.1 and is range-checked whenever it is set.
 */
using System;

[Label]
internal sealed class CmxDrawingOptions : RasterExportOptions
{
    private OptionsOwner owner;
    private bool isEnabled;
    private double scale = 0.1;

    public CmxDrawingOptions()
    {
    }

    internal CmxDrawingOptions(NamedGroupRecord record) : base(record)
    {
    }

    public override string GetFormatName()
    {
        return StringTable.GetString(1522731469);
    }

    public override int GetDefaultBitDepth()
    {
        return 1097092723;
    }

    public OptionsOwner GetOwner()
    {
        return owner;
    }

    public void SetOwner(OptionsOwner value)
    {
        owner = value;
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        // The accepted range is 0.1 to 400 inclusive; an out-of-range value throws and leaves the
        // previous scale in place.
        if (value < 0.1 || value > 400d)
        {
            throw new ArgumentException(StringTable.GetString(1522731449));
        }

        scale = value;
    }

    public bool GetIsEnabled()
    {
        return isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }
}
