/*
 * Keeps an ordered list of CacheKey6 items that can be added to, cleared, counted, indexed,
 * enumerated, or joined into one string built from each item's name. A separate set of Box
 * extension methods wraps each built-in numeric type and char in a matching wrapper type by
 * passing the value to that type's constructor. The two parts share no state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Runtime.CompilerServices;

using System.Linq;
using System.Collections;

internal sealed class TextCollection : IEnumerable<CacheKey6>
{
    /// <summary>
    /// The list is the only storage and keeps insertion order, which the indexer, enumeration and
    /// ConcatenateText all follow; the attribute only hides it in the debugger.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<CacheKey6> items = new List<CacheKey6>(); 

    #region Properties
    
    /// <summary>
    /// Gets the <see cref="CacheKey6"/> in this collection located at the index specified.
    /// </summary>
    /// <param name="index">
    /// A <see cref="System.Int32"/> that contains the zero-based index of the 
    /// <see cref="CacheKey6"/> to get. 
    /// </param>
    /// <returns>A <see cref="CacheKey6"/> on the specified index.</returns>
    [IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal CacheKey6 this[int index]
    {
        // An index below zero or at or past GetCount() makes the List indexer throw
        // ArgumentOutOfRangeException.
        get { return items[index]; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Adds an <see cref="CacheKey6"/> to the end of this collection.
    /// </summary>
    /// <param name="item">The <see cref="CacheKey6"/> to add.</param>
    internal void Add(CacheKey6 item)
    {
        // Nothing is checked here, so duplicates are kept and each one is visited again when
        // enumerating or concatenating.
        items.Add(item);
    }

    /// <summary>
    /// Removes all of the <see cref="CacheKey6"/> from this instance.
    /// </summary>
    internal void Clear()
    {
        items.Clear();
    }
    /// <summary>
    /// Appends each item's name in insertion order with no separator, so names "ab" and "c" give
    /// "abc"; an empty collection gives an empty string.
    /// </summary>
    internal string ConcatenateText()
    {
        var sb = new StringBuilder();
        foreach (CacheKey6 item in items)
        {
            sb.Append(item.name);
        }
        return sb.ToString();
    }
    internal int GetCount()
    {
        return items.Count;
    }
    #endregion Methods

    #region IEnumerable<CacheKey6> implementation
    
    public IEnumerator<CacheKey6> GetEnumerator()
    {
        // This hands out the List's own enumerator, so calling Add or Clear during a foreach makes
        // the next step throw InvalidOperationException.
        return items.GetEnumerator();
    }

    #endregion


    #region IEnumerable implementation

    IEnumerator IEnumerable.GetEnumerator()
    {
        // The non-generic form reuses the generic enumerator, so both walk the same list in the
        // same order.
        return GetEnumerator();
    }

    #endregion
}

/// <summary>
/// The overload is chosen by the receiver's static type, so 5.Box() gives an Int32Value while
/// 5L.Box() gives an Int64Value.
/// </summary>
internal static class BoxingExtensions
{
    #region byte extensions

    public static NullableByte Box(this byte value)
    {
        return new NullableByte(value);
    }

    #endregion

    #region sbyte extensions

    public static SByteValue Box(this sbyte value)
    {
        return new SByteValue(value);
    }

    #endregion

    #region short extensions

    public static Int16Value Box(this short value)
    {
        return new Int16Value(value);
    }

    #endregion

    #region ushort extensions

    public static UInt16Value2 Box(this ushort value)
    {
        return new UInt16Value2(value);
    }

    #endregion

    #region int extensions

    public static Int32Value Box(this int value)
    {
        return new Int32Value(value);
    }

    #endregion

    #region uint extensions

    public static UInt32Value Box(this uint value)
    {
        return new UInt32Value(value);
    }

    #endregion

    #region long extensions

    public static Int64Value Box(this long value)
    {
        return new Int64Value(value);
    }
    
    #endregion

    #region ulong extensions

    public static OptionalULong Box(this ulong value)
    {
        return new OptionalULong(value);
    }

    #endregion

    #region float extensions

    public static SingleValue Box(this float value)
    {
        return new SingleValue(value);
    }

    #endregion

    #region double extensions

    public static OptionalDouble Box(this double value)
    {
        return new OptionalDouble(value);
    }

    #endregion

    #region decimal extensions

    public static DecimalValue2 Box(this decimal value)
    {
        return new DecimalValue2(value);
    }
    #endregion

    #region char extensions

    /// <summary>
    /// A char matches this overload, not the ushort or int ones, so 'a'.Box() gives a CharValue2.
    /// </summary>
    public static CharValue2 Box(this char value)
    {
        return new CharValue2(value);
    }

    #endregion
}
