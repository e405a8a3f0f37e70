/// <summary>
/// Acts as a set by storing each item as a dictionary key with a dummy value; Count, Contains,
/// Remove, CopyTo and enumeration all use the dictionary's keys.
/// </summary>
internal sealed class UniqueItemSet<
T0> : System.Collections.Generic.ICollection<T0>, System.Collections.Generic.IEnumerable<T0>, System.Collections.IEnumerable
{
    private System.Collections.Generic.Dictionary<T0, int> items = new System.Collections.Generic.Dictionary<T0, int>();
    public int Count
    {
        get
        {
            return this.items.Count;
        }
    }
    public bool IsReadOnly
    {
        get
        {
            return false;
        }
    }
    public void Add(
    T0 item)
    {
        // Assigning through the indexer turns a duplicate Add into a no-op instead of an
        // exception; a null reference item throws ArgumentNullException from the dictionary.
        this.items[item] = 1;
    }
    public void Clear()
    {
        this.items.Clear();
    }
    public bool Contains(
    T0 item)
    {
        return this.items.ContainsKey(item);
    }
    public void CopyTo(
    T0[] array,
    int arrayIndex)
    {
        this.items.Keys.CopyTo(array, arrayIndex);
    }
    /// <summary>
    /// The order follows the dictionary's key enumeration, which is not defined as insertion order.
    /// </summary>
    public System.Collections.Generic.IEnumerator<T0> GetEnumerator()
    {
        return this.items.Keys.GetEnumerator();
    }
    public bool Remove(
    T0 item)
    {
        return this.items.Remove(item);
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
}
