/// <summary>
/// Abstract StyledElement that adds an index and a name, each stored and returned unchanged through
/// internal getters and setters.
/// </summary>
internal abstract class NamedEntry2 : StyledElement
{
    private int index;
    private string name;

    internal int GetIndex()
    {
        return this.index;
    }

    internal void SetIndex(int value)
    {
        this.index = value;
    }

    internal string GetName()
    {
        return this.name;
    }

    internal void SetName(string value)
    {
        this.name = value;
    }
}
