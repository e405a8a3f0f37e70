/*
 * Hands out generator results for indexes 0 to count - 1, one per ReadCurrent call, and throws
 * FbxImageException once every index has been read.
 */
using ZenviNor.FileFormats.Fbx;
using System;

internal sealed class DelegateEnumerator<T> : IDataCursor<T>, IDisposable
{
    private readonly Generator<T> generator;

    private int position;

    private int count;

    public DelegateEnumerator(int count, Generator<T> generator)
    {
        SetCount(count);
        this.generator = generator;
    }

    /// <summary>
    /// Returns the read position; ColumnCount returns the total.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public int RowCount()
    {
        return position;
    }

    private void SetPosition(int value)
    {
        position = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int ColumnCount()
    {
        return count;
    }

    private void SetCount(int value)
    {
        count = value;
    }

    public T ReadCurrent()
    {
        // With count 3 the calls give generator(0), generator(1), generator(2) and the fourth
        // throws; a count of 0 or less throws on the first call.
        if (RowCount() >= ColumnCount())
        {
            throw new FbxImageException("Image read buffer pointer position out of buffer");
        }

        int index = RowCount();
        SetPosition(index + 1);
        return generator(index);
    }

    public void Dispose()
    {
    }
}
