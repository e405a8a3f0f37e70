using System;
using zenvinor = ZenviNor;

/// <summary>
/// A read-once cursor over an array: each read returns the current item and advances the index,
/// which starts at 0.
/// </summary>
internal sealed class ArrayEnumerator<T0> : IDataCursor<T0>, IDisposable
{
    /// <summary>
    /// Items container
    /// </summary>
    private readonly T0[] items;

    /// <summary>
    /// Current index
    /// </summary>
    private int currentIndex;

    /// <summary>
    /// Initializes a new instance of the <see cref="ArrayEnumerator{T0}"/> class.
    /// </summary>
    /// <param name="items">The items.</param>
    public ArrayEnumerator(T0[] items)
    {
        // The array itself is kept, not copied, so later changes to it are visible to reads.
        this.items = items;
    }

    /// <summary>
    /// Gets the index of the current.
    /// </summary>
    /// <value>The index of the current.</value>
    [System.Runtime.CompilerServices.SpecialName]
    public int RowCount()
    {
        // The number of items read so far, which is also the index of the next item.
        return this.currentIndex;
    }

    /// <summary>
    /// Sets the index of the current.
    /// </summary>
    /// <value>The index of the current.</value>
    private void SetCurrentIndex(int value)
    {
        this.currentIndex = value;
    }

    /// <summary>
    /// Gets the length.
    /// </summary>
    /// <value>The length.</value>
    [System.Runtime.CompilerServices.SpecialName]
    public int ColumnCount()
    {
        // The array length, fixed for the life of the cursor.
        return this.items.Length;
    }

    /// <summary>
    /// Gets the current value and moves to the next one.
    /// </summary>
    /// <returns>``0.</returns>
    /// <exception cref="zenvinor::FileFormats.Fbx.FbxImageException">Current index not exists.</exception>
    public T0 ReadCurrent()
    {
        // Reading past the end throws instead of returning a default value; with an empty array
        // the first read already throws.
        if (this.RowCount() >= this.ColumnCount())
        {
            throw new zenvinor::FileFormats.Fbx.FbxImageException(ResourceStrings2.GetString(-923362603));
        }

        int index = this.RowCount();
        // The index advances before the item is returned, so every call moves forward exactly one
        // item.
        this.SetCurrentIndex(index + 1);

        return this.items[index];
    }

    /// <summary>
    /// Disposes this instance.
    /// </summary>
    public void Dispose()
    {        
    }
}
