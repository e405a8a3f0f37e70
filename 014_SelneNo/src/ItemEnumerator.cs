using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enumerates the items of a variant array, skipping those matched by the filter.
/// </summary>
internal sealed class ItemEnumerator : IEnumerator<IVariantArray>, IEnumerator
{
    private IVariantArray source;

    private int index;

    private ItemFilter filter;

    private IVariantArray current;

    public ItemEnumerator(IVariantArray source)
        : this(source, null)
    {
    }

    public ItemEnumerator(IVariantArray source, ItemFilter filter)
    {
        this.source = source;
        this.filter = filter;
    }

    public void Dispose()
    {
        source = null;
    }

    public bool MoveNext()
    {
        while (index < source.GetLength())
        {
            IVariantArray item = source.Slice(index++);
            if (filter == null || !filter.Matches(item))
            {
                current = item;
                return true;
            }
        }
        return false;
    }

    public void Reset()
    {
        index = 0;
    }

    /// <summary>
    /// Gets the current element in collection.
    /// </summary>
    public IVariantArray Current => current;

    /// <summary>
    /// Gets the current element in collection.
    /// </summary>
    object IEnumerator.Current => Current;
}
