/// <summary>
/// Keeps width and height as integers scaled by UnitConverter3.msu, and duration and delay in
/// thousandths, together with a brush style and an entry mode. Each double setter scales, adds 0.5
/// and truncates, so Duration(2.3456) stores 2346 and reads back 2.346, while negatives truncate
/// toward zero, so -1.2 stores -1199. The defaults of 100000 read back as 100.0. CopyFrom copies
/// all six fields, and IsSameGeometry compares all six stored integers, so inputs that round alike
/// count as equal.
/// </summary>
internal sealed class DefaultPictureData
{
    private int width;
    private int height;
    private BrushStyle3 brush;
    private int duration = 100000;
    private int delay = 100000;
    private EntryMode mode = EntryMode.Default;

    public double Width()
    {
        return (double)width / UnitConverter3.msu;
    }

    public void Width(double value)
    {
        width = (int)(value * UnitConverter3.msu + 0.5d);
    }

    public double Height()
    {
        return (double)height / UnitConverter3.msu;
    }

    public void Height(double value)
    {
        height = (int)(value * UnitConverter3.msu + 0.5d);
    }

    public double Duration()
    {
        return (double)duration / 1000.0;
    }

    public void Duration(double value)
    {
        duration = (int)(value * 1000.0 + 0.5);
    }

    public double Delay()
    {
        return (double)delay / 1000.0;
    }

    public void Delay(double value)
    {
        delay = (int)(value * 1000.0 + 0.5);
    }

    public BrushStyle3 Brush()
    {
        return brush;
    }

    public void Brush(BrushStyle3 value)
    {
        brush = value;
    }

    public EntryMode Mode()
    {
        return mode;
    }

    public void Mode(EntryMode value)
    {
        mode = value;
    }

    internal void CopyFrom(DefaultPictureData source)
    {
        width = source.width;
        duration = source.duration;
        height = source.height;
        delay = source.delay;
        brush = source.brush;
        mode = source.mode;
    }

    internal bool IsSameGeometry(DefaultPictureData other)
    {
        if (width != other.width)
            return false;
        if (duration != other.duration)
            return false;
        if (height != other.height)
            return false;
        if (delay != other.delay)
            return false;
        if (brush != other.brush)
            return false;
        if (mode != other.mode)
            return false;
        return true;
    }
}
