/// <summary>
/// Derived classes supply EnumerateItems per key; CountItems walks the whole sequence to count it,
/// and FirstItem advances once and returns Current.
/// </summary>
internal abstract class ItemCollectionBase
{
    public abstract IntEnumeratorBase EnumerateItems(int key);
    protected ItemCollectionBase()
    {
    }
    internal int CountItems(int key)
    {
        int count = 0;
        foreach (int item in EnumerateItems(key))
        {
            count++;
        }
        return count;
    }
    internal int FirstItem(int key)
    {
        IntEnumeratorBase items = EnumerateItems(key);
        ((System.Collections.IEnumerator)items).MoveNext();
        return ((System.Collections.Generic.IEnumerator<int>)items).Current;
    }
}
