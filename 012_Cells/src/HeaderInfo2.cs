/// <summary>
/// Holds Major and Minor integers, an EntryKind owner and a name. All four are set by the
/// constructor, and each has a getter and setter pair. Label has neither, so it stays null unless
/// assigned directly.
/// </summary>
internal sealed class HeaderInfo2
{
    internal string Label;
    internal string Name;
    internal EntryKind Owner;
    internal int Major;
    internal int Minor;
    internal HeaderInfo2(int major, int minor, EntryKind owner, string name)
    {
        Major = major;
        Minor = minor;
        Owner = owner;
        Name = name;
    }
    public string GetName()
    {
        return Name;
    }
    public void SetName(string name)
    {
        Name = name;
    }
    public EntryKind GetOwner()
    {
        return Owner;
    }
    public void SetOwner(EntryKind owner)
    {
        Owner = owner;
    }
    public int GetMajor()
    {
        return Major;
    }
    public void SetMajor(int major)
    {
        Major = major;
    }
    public int GetMinor()
    {
        return Minor;
    }
    public void SetMinor(int minor)
    {
        Minor = minor;
    }
}
