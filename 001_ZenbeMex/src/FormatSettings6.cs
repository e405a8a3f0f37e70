/// <summary>
/// Mutable holder of an enabled flag, two PathData values and a PathFigure. Each is read and
/// written through a plain getter and setter pair with no checks. A new instance starts disabled,
/// with all three references null.
/// </summary>
internal sealed class FormatSettings6
{
    private bool enabled;
    private PathData primaryValue;
    private PathData secondaryValue;
    private PathFigure options;

    public FormatSettings6()
    {
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public PathData GetPrimaryValue()
    {
        return primaryValue;
    }

    public void SetPrimaryValue(PathData value)
    {
        primaryValue = value;
    }

    public PathData GetSecondaryValue()
    {
        return secondaryValue;
    }

    public void SetSecondaryValue(PathData value)
    {
        secondaryValue = value;
    }

    public PathFigure GetOptions()
    {
        return options;
    }

    public void SetOptions(PathFigure value)
    {
        options = value;
    }
}
