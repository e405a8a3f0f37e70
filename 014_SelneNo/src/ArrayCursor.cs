using System;
using System.Collections;

/// <summary>
/// Array with a current position that grows on demand.
/// </summary>
internal abstract class ArrayCursor<T0, T1>
    where T0 : ArrayCursor<T0, T1>
    where T1 : IList
{
    private int position;

    private readonly Type elementType;

    private IList items;

    protected readonly System.Globalization.CultureInfo culture;

    public abstract T0 Wrap(object value);

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="ArrayCursor{T0,T1}" /> class.
    /// </summary>
    /// <param name="array">Initialized array.</param>
    /// <param name="cultureInfo">The culture; the current culture if null.</param>
    protected ArrayCursor(System.Array array, System.Globalization.CultureInfo cultureInfo = null)
    {
        // The element type is taken from the initial array so that grown arrays keep the same
        // type.
        this.items = array;
        this.elementType = array.GetType().GetElementType();
        // A null culture is resolved to the current culture once, at construction.
        this.culture = cultureInfo ?? System.Globalization.CultureInfo.CurrentCulture;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Gets the array.
    /// </summary>
    /// <returns>The array.</returns>
    public T1 GetItems()
    {
        // After growth this returns a new array; references obtained earlier still point to the
        // old one.
        return (T1)items;
    }

    /// <summary>
    /// Gets the current index.
    /// </summary>
    /// <returns>The current index.</returns>
    public int GetPosition()
    {
        return position;
    }

    /// <summary>
    /// Sets new record index without updating record count.
    /// </summary>
    /// <param name="value">New record index.</param>
    public void SetPosition(int value)
    {
        // Position is stored first because EnsureCapacity reads it. With count 8, SetPosition(10)
        // grows to max(8 × 1.25, 8 + 2) = 10 elements, leaving position equal to count.
        position = value;
        if (value > GetCount())
        {
            this.EnsureCapacity(value - this.GetCount());
        }
    }

    /// <summary>
    /// Gets count of array elements.
    /// </summary>
    protected int GetCount()
    {
        return this.GetItems().Count;
    }

    /// <summary>
    /// Resets current index of array to 0. Array size is not changed.
    /// </summary>
    /// <returns>The array.</returns>
    public T0 Reset()
    {
        position = 0;
        return (T0)this;
    }

    /// <summary>
    /// Allocates more space for the array.
    /// </summary>
    /// <param name="allocateMore">Minimal count of new empty elements to add to array.</param>
    protected void EnsureCapacity(int allocateMore)
    {
        int oldLength = this.GetCount();

        // Growth happens only when position plus the requested amount reaches or passes the
        // length.
        if (this.GetPosition() + allocateMore >= oldLength)
        {
            IList l = this.GetItems() as IList;
            if (l != null)
            {
                // Grows by at least 25%, truncated to int. Length 5 with one more requested gives
                // (int)6.25 = 6; length 0 gives exactly the requested amount.
                int newLength = (int)Math.Max(oldLength * 1.25, oldLength + allocateMore);
                Array newArray = Array.CreateInstance(this.elementType, newLength);
                // Old elements keep their indexes; the new tail holds default values.
                l.CopyTo(newArray, 0);
                items = newArray;
            }
        }
    }
    #endregion
}
