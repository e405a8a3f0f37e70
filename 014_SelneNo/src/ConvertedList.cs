/*
 * Base for lists that hold items cast to T together with a reader and a read-only flag; derived
 * lists supply per-index stream sizes, and OpenStream returns the stored reader itself.
 */
using System;

internal abstract class ConvertedList<T> : IStreamSource where T : BaseValue
{
    private readonly PixelDataReader sourceOwner;
    private readonly bool isReadOnly;
    private readonly T[] convertedItems;
    public abstract int GetStreamSize(int index);
    public PixelDataReader OpenStream()
    {
        return sourceOwner;
    }
    public ConvertedList(bool isSafe, object[] items, PixelDataReader owner)
    {
        isReadOnly = isSafe;
        // Items that are not a T become null entries instead of throwing.
        convertedItems = Array.ConvertAll(items, (object item) => item as T);
        sourceOwner = owner;
    }
    protected bool GetIsReadOnly()
    {
        return isReadOnly;
    }
    protected T[] GetItems()
    {
        return convertedItems;
    }
}
