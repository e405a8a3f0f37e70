/// <summary>
/// Holds an enabled flag, a name and a title that any caller can read but only code in the same
/// assembly can set. The flag starts false and both strings start null.
/// </summary>
internal sealed class ReaderOptions
{
    private bool enabled;

    private string name;

    private string title;

    public bool GetEnabled()
    {
        return enabled;
    }

    internal void SetEnabled(bool value)
    {
        enabled = value;
    }

    public string GetName()
    {
        return name;
    }

    internal void SetName(string value)
    {
        name = value;
    }

    public string GetTitle()
    {
        return title;
    }

    internal void SetTitle(string value)
    {
        title = value;
    }
}
