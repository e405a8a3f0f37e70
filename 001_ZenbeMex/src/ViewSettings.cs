/// <summary>
/// Holds view options built from the source, a label, and a percent that defaults to 95. SetPercent
/// accepts 0 through 100 inclusive and throws ArgumentException for any other value. The options
/// object can be replaced as a whole.
/// </summary>
internal sealed class ViewSettings : SettingsBase
{
    public ViewSettings(OptionsSource source)
    {
        options = new ViewOptions(source);
    }

    private ViewOptions options;

    public ViewOptions GetOptions()
    {
        return options;
    }

    public void SetOptions(ViewOptions value)
    {
        options = value;
    }

    private int percent = 95;

    public int GetPercent()
    {
        return percent;
    }

    public void SetPercent(int value)
    {
        if (value < 0 || value > 100)
        {
            throw new System.ArgumentException(StringTable.GetString(1247080929));
        }

        percent = value;
    }

    private string label;

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }
}
