/// <summary>
/// Keeps a settable modified flag and one object ChangeList; GetItems returns that same list
/// instance on every call.
/// </summary>
internal sealed class ChangeTracker
{
    private bool modified;
    private readonly ChangeList<object> items = new ChangeList<object>();
    internal ChangeList<object> GetItems()
    {
        return this.items;
    }

    internal bool IsModified()
    {
        return this.modified;
    }

    internal void SetModified(bool value)
    {
        this.modified = value;
    }
}
