/// <summary>
/// Mutable holder for a name string and an integer index, read and written through paired getters
/// and setters with no checks.
/// </summary>
internal sealed class NameIndexHolder
{
    private string name;

    private int index;

    internal string GetName()
    {
        return this.name;
    }

    internal void SetName(string name)
    {
        this.name = name;
    }

    internal int GetIndex()
    {
        return this.index;
    }

    internal void SetIndex(int index)
    {
        this.index = index;
    }
}
