/// <summary>
/// Base for objects named by a string set at construction. Both size overrides return 10, and
/// GetPattern puts "DATA: " before the identifier.
/// </summary>
internal abstract class NamedObject : DwgObjectBase, IIdentified, IStringMatcher
{
    private string identifier;

    protected NamedObject(string value)
    {
        this.identifier = value;
    }

    public override int GetLength()
    {
        return 10;
    }

    public override short __n2e881a43b62accc5958e93f8()
    {
        return 10;
    }

    public override string GetPattern()
    {
        return "DATA: " + this.identifier;
    }

    public string GetIdentifier()
    {
        return identifier;
    }
}
