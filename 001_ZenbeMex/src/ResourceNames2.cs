/// <summary>
/// A mutable holder of four strings with paired getters and setters. The constructor fills name and
/// path from the string table, while description and tag stay null until they are set, so callers
/// reading those two must allow null.
/// </summary>
internal sealed class ResourceNames2
{
    private string name;
    private string description;
    private string tag;
    private string path;

    internal ResourceNames2()
    {
        this.name = StringTable2.Lookup(-2076897078);
        this.path = StringTable2.Lookup(-2076897058);
    }

    internal string GetName()
    {
        return this.name;
    }

    internal void SetName(string value)
    {
        this.name = value;
    }

    internal string GetDescription()
    {
        return this.description;
    }

    internal void SetDescription(string value)
    {
        this.description = value;
    }

    internal string GetTag()
    {
        return this.tag;
    }

    internal void SetTag(string value)
    {
        this.tag = value;
    }

    internal string GetPath()
    {
        return this.path;
    }

    internal void SetPath(string value)
    {
        this.path = value;
    }
}
