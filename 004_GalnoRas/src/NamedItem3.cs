/// <summary>
/// Holds a name, a path, an enabled flag and an owning FontDescriptor2, each read and written
/// through a pair of overloaded methods with no validation. The constructor sets the path, name and
/// flag, and the owner stays null until Owner(value) is called.
/// </summary>
internal sealed class NamedItem3
{
    private string name;
    private string path;
    private bool isEnabled;
    private FontDescriptor2 owner;

    internal NamedItem3(string name, string path, bool isEnabled)
    {
        Path(path);
        Name(name);
        IsEnabled(isEnabled);
    }

    internal string Name()
    {
        return name;
    }

    internal void Name(string value)
    {
        name = value;
    }

    internal string Path()
    {
        return path;
    }

    internal void Path(string value)
    {
        path = value;
    }

    internal bool IsEnabled()
    {
        return isEnabled;
    }

    internal void IsEnabled(bool value)
    {
        isEnabled = value;
    }

    internal FontDescriptor2 Owner()
    {
        return owner;
    }

    internal void Owner(FontDescriptor2 value)
    {
        owner = value;
    }
}
