/// <summary>
/// Compares items by a selected key and hands ties to a chained sorter. TransformBlock must run
/// first: it prepares the chained sorter and then caches one key per item. CalculateOutputLength
/// compares those cached keys by item index, and ties with no chained sorter keep the items in
/// index order.
/// </summary>
internal sealed class KeyedSorter<TItem, TKey> : TransformBase<TItem>
{
    private Converter2<TItem, TKey> keySelector;
    private System.Collections.Generic.IComparer<TKey> comparer;
    private TKey[] keys;

    internal KeyedSorter(
      Converter2<TItem, TKey> keySelector,
      System.Collections.Generic.IComparer<TKey> comparer,
      CodecContext order,
      TransformBase<TItem> next)
      : base(order, next)
    {
        this.keySelector = keySelector;
        this.comparer = comparer;
    }

    internal override void TransformBlock(TItem[] items)
    {
        if (nextSorter != null)
            nextSorter.TransformBlock(items);
        keys = new TKey[items.Length];
        for (int index = 0; index < keys.Length; ++index)
            keys[index] = keySelector(items[index]);
    }

    internal override int CalculateOutputLength(int left, int right)
    {
        int result = comparer.Compare(keys[left], keys[right]);
        if (result == 0)
        {
            if (nextSorter != null)
                return nextSorter.CalculateOutputLength(left, right);
            // Both directions end up as left minus right. For left 2 and right 5, ascending gives
            // -3, and descending gives 3, which the final negation turns into -3.
            result = sortOrder == CodecContext.Descending ? right - left : left - right;
        }
        return sortOrder != CodecContext.Descending ? result : -result;
    }
}
