/// <summary>
/// Wraps a single IndexedList of objects, created empty with each instance.
/// </summary>
internal sealed class ObjectCache
{
    private readonly IndexedList<object> items = new IndexedList<object>();
    public ObjectCache() { }
}
