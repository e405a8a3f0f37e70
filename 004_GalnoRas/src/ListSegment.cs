using System;
using System.Collections.Generic;

/// <summary>
/// Represents a segment of a <see cref="IList{T0}"/>.
/// </summary>
/// <typeparam name="T0">Type of list's elements.</typeparam>
internal sealed class ListSegment<T0>
{
    private readonly IList<T0> _list;

    private int _length;
    private int _offset;

    /// <summary>
    /// SetOffset(0) runs while the length is still 0, so the full length can then be set against
    /// offset 0.
    /// </summary>
    public ListSegment(IList<T0> array)
    {
        if (array == null)
            throw new ArgumentNullException(nameof(array));

        _list = array;
        SetOffset(0);
        SetLength(array.Count);
    }

    /// <summary>
    /// Gets the element at the specified index.
    /// </summary>
    /// <param name="index">
    /// The zero-based index of the element to get.
    /// </param>
    /// <returns></returns>
    public T0 GetAt(int index)
    {
        // The index is relative to the segment. With offset 3, GetAt(0) reads list element 3.
        if (index < 0 || index >= GetLength())
            throw new ArgumentOutOfRangeException(nameof(index));

        return _list[GetOffset() + index];
    }

    /// <summary>
    /// Offsets the current instance by the specified value.
    /// </summary>
    /// <param name="offset">
    /// The amount of right offset.
    /// </param>
    public void Advance(int offset)
    {
        // Moves the start and keeps the end. For a 10-item list, Advance(3) gives offset 3, length
        // 7, end 10.
        SetOffset(GetOffset() + offset);
    }

    /// <summary>
    /// Moves the end of the current instance back by the specified value.
    /// </summary>
    /// <param name="delta"></param>
    public void Retreat(int delta)
    {
        // Keeps the start. Starting from offset 3 and end 10, Retreat(2) gives end 8 and length 5.
        SetEnd(GetEnd() - delta);
    }

    public ListSegment<T0> Clone()
    {
        // Shares the same list but copies the offset and length, so moving the clone leaves this
        // segment unchanged.
        return (ListSegment<T0>)MemberwiseClone();
    }

    /// <summary>
    /// Gets the first element.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">
    /// If the segment is empty.
    /// </exception>
    public T0 First()
    {
        return GetAt(0);
    }

    /// <summary>
    /// Gets a value indicating whether the instance is not empty.
    /// </summary>
    public bool HasItems()
    {
        return GetLength() > 0;
    }

    /// <summary>
    /// Gets the last element.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">
    /// If the segment is empty.
    /// </exception>
    public T0 Last()
    {
        return GetAt(GetLength() - 1);
    }

    /// <summary>
    /// Gets the offset value.
    /// </summary>
    public int GetOffset()
    {
        return _offset;
    }

    /// <summary>
    /// Updates the offset of the current instance, keeping its end.
    /// </summary>
    /// <param name="offset">
    /// </param>
    public void SetOffset(int offset)
    {
        var previousEnd = GetEnd();

        // An offset beyond the end is clamped to the end, which leaves an empty segment rather
        // than a negative length.
        _offset = offset <= GetEnd() ? offset : GetEnd();

        SetLength(previousEnd - _offset);
    }

    /// <summary>
    /// Gets the end position of the current instance.
    /// </summary>
    public int GetEnd()
    {
        return _offset + GetLength();
    }

    /// <summary>
    /// Updates the end position of the current instance.
    /// </summary>
    /// <param name="end"></param>
    public void SetEnd(int end)
    {
        // An end before the offset yields an empty segment.
        SetLength(end < GetOffset() ? 0 : end - _offset);
    }

    /// <summary>
    /// Gets the length of the current instance.
    /// </summary>
    public int GetLength()
    {
        return _length;
    }

    /// <summary>
    /// Updates the length of this instance.
    /// </summary>
    public void SetLength(int specifiedLength)
    {
        // Clamps the length so that offset plus length never passes the list's Count.
        _length = GetOffset() + specifiedLength > GetSource().Count ? GetSource().Count - GetOffset() : specifiedLength;
    }

    /// <summary>
    /// Gets the original list.
    /// </summary>
    public IList<T0> GetSource()
    {
        return _list;
    }
}
