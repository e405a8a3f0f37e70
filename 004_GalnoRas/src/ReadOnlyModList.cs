using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Represents a read-only list of nodes.
/// </summary>
internal sealed class ReadOnlyModList : IReadOnlyList<NodeContextBase>
{
    /// <summary>
    /// Gets an item by its zero-based index.
    /// </summary>
    /// <param name="index">The zero-based index of the item to get.</param>
    /// <returns>The item at the specified index.</returns>
    public NodeContextBase this[int index] => _array[index];

    /// <summary>
    /// Gets the number of elements in the list.
    /// </summary>
    public int Count => _array.Count;

    /// <summary>
    /// Counts the byte wrapper items.
    /// </summary>
    /// <returns>Number of byte wrapper items.</returns>
    public byte CountPbdItems()
    {
        // The count is held in a byte. In an unchecked context, 256 matching items give 0.
        byte result = 0;
        foreach (var metadataProperty in _array)
        {
            if (metadataProperty is ByteWrapper)
            {
                result = (byte)(result + 1);
            }
        }

        return result;
    }

    /// <summary>
    /// Counts distinct values of the byte wrapper items.
    /// </summary>
    /// <returns>Number of distinct values.</returns>
    public byte CountDistinctValues()
    {
        var fontFamilyNames = new System.Collections.Generic.HashSet<byte>();
        foreach (var metadataProperty in _array)
        {
            var textProperty = metadataProperty as ByteWrapper;
            if (textProperty == null)
            {
                continue;
            }

            fontFamilyNames.Add(textProperty.GetValue());
        }

        // A byte has at most 256 distinct values, and a full set of 256 casts to 0.
        return (byte)fontFamilyNames.Count;
    }

    /// <summary>
    /// Gets the minimum value of the byte wrapper items.
    /// </summary>
    /// <returns>Minimum value, or -1 when there is none.</returns>
    public int GetMinimumValue()
    {
        // int.MaxValue works as the "none found" marker because wrapped values are at most 255.
        // Any ByteWrapper therefore lowers it, and a list with none returns -1.
        var fontSize = int.MaxValue;
        foreach (var metadataProperty in _array)
        {
            var textProperty = metadataProperty as ByteWrapper;
            if (textProperty == null)
            {
                continue;
            }

            fontSize = Math.Min(fontSize, (int)textProperty.GetValue());
        }

        if (fontSize != int.MaxValue)
        {
            return fontSize;
        }

        return -1;
    }

    public override string ToString()
    {
        // The pooled builder is handed back by GetStringAndRelease. Display names are joined with
        // no separator, and an empty list gives an empty string.
        var stringBuilder = StringBuilderPool.Acquire();
        foreach (var metadataProperty in _array)
        {
            stringBuilder.Append(metadataProperty.GetDisplayName());
        }

        return StringBuilderPool.GetStringAndRelease(stringBuilder);
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.</returns>
    public IEnumerator<NodeContextBase> GetEnumerator()
    {
        return _array.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<NodeContextBase> _array;

    public ReadOnlyModList()
    {
        _array = new List<NodeContextBase>();
    }

    public ReadOnlyModList(List<NodeContextBase> source)
    {
        if (source == null)
        {
            throw new ArgumentNullException("source");
        }

        // Wraps the caller's list without copying, so later changes to source show through here,
        // and Add writes into source.
        _array = source;
    }

    public void Add(NodeContextBase item)
    {
        if (item == null)
        {
            throw new ArgumentNullException("item");
        }

        // Null items are rejected, so enumeration and the counting methods never meet a null
        // entry.
        _array.Add(item);
    }
}
