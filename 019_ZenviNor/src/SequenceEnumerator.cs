using System;
using ZenviNor.FileFormats.Fbx;

/// <summary>
/// Lazy collection implementation
/// </summary>
///
/// <typeparam name="T0">The collection item type.</typeparam>
internal sealed class SequenceEnumerator<T0> : IDataCursor<T0>, IDisposable
{
    /// <summary>
    /// Items are produced on demand from their index, not stored.
    /// </summary>
    private readonly Generator<T0> generator;

    private int position;

    private int count;

    /// <summary>
    /// Initializes a new instance of the <see cref="SequenceEnumerator{T0}" /> class.
    /// </summary>
    /// <param name="count">The count.</param>
    /// <param name="constructor">The getter delegate.</param>
    public SequenceEnumerator(int count, Generator<T0> constructor)
    {
        this.SetCount(count);
        this.generator = constructor;
    }

    /// <summary>
    /// Gets the index of the current item.
    /// </summary>
    /// <value>The index of the current item.</value>
    public int RowCount()
    {
        return this.position;
    }

    /// <summary>
    /// Sets the index of the current item.
    /// </summary>
    /// <value>The index of the current item.</value>
    private void SetPosition(int value)
    {
        this.position = value;
    }

    /// <summary>
    /// Gets the count.
    /// </summary>
    /// <value>The count.</value>
    public int ColumnCount()
    {
        return this.count;
    }

    /// <summary>
    /// Sets the count.
    /// </summary>
    /// <value>The count.</value>
    private void SetCount(int value)
    {
        this.count = value;
    }

    /// <summary>
    /// Returns the next item from a collection.
    /// </summary>
    /// <returns>
    /// Item T.
    /// </returns>
    /// <exception cref="FbxImageException">There are no more items in a collection.</exception>
    public T0 ReadCurrent()
    {
        // Reading past the count throws instead of returning a default value.
        if (this.RowCount() >= this.ColumnCount())
        {
            throw new FbxImageException("There no more segment types");
        }

        int index;
        // The item at the current position is produced before the position is advanced, so a
        // throwing generator leaves the position unchanged.
        T0 result = this.generator(index = this.RowCount());
        this.SetPosition(index + 1);
        return result;
    }

    /// <summary>A dummy method for avoiding static code analysis problems</summary>
    public void Dispose()
    {
    }
}
