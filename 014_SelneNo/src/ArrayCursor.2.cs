/*
 * Keeps a typed array and a position over it. Moving the position past the end reallocates a
 * larger array of the same element type and copies the items in. T0 is the concrete cursor type,
 * which Rewind returns for chaining.
 */
using System;
using System.Collections;
using System.Globalization;

internal abstract class ArrayCursor<T0, T1> where T0 : ArrayCursor<T0, T1> where T1 : IList
{
    private int position;

    private readonly Type elementType;

    private IList items;

    protected readonly CultureInfo culture;

    public abstract T0 Bind(object value);

    protected ArrayCursor(Array items, CultureInfo culture = null)
    {
        this.items = items;
        // The element type comes from the runtime array, so a reallocation keeps it; a null array
        // throws here.
        this.elementType = items.GetType().GetElementType();
        this.culture = culture ?? CultureInfo.CurrentCulture;
    }

    public T1 GetItems()
    {
        return (T1)this.items;
    }

    public int GetPosition()
    {
        return this.position;
    }

    /// <summary>
    /// The position is stored before growing because EnsureCapacity measures from it. With count 8
    /// and value 9, extra is 1 and the new length is max(8*1.25, 9) = 10.
    /// </summary>
    public void SetPosition(int value)
    {
        this.position = value;
        if (value > GetCount())
        {
            EnsureCapacity(value - GetCount());
        }
    }

    protected int GetCount()
    {
        return this.GetItems().Count;
    }

    public T0 Rewind()
    {
        this.position = 0;
        return (T0)this;
    }

    protected void EnsureCapacity(int extra)
    {
        int count = GetCount();
        if (this.GetPosition() + extra >= count)
        {
            IList list = (IList)this.GetItems();
            if (list != null)
            {
                int capacity = (int)Math.Max((double)count * 1.25, (double)(count + extra));
                Array resized = Array.CreateInstance(this.elementType, capacity);
                list.CopyTo(resized, 0);
                this.items = resized;
            }
        }
    }
}
