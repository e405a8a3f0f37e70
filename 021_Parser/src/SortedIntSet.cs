using System.Collections.Generic;

/// <summary>
/// Represents a sorted set of distinct code points.
/// </summary>
internal sealed class SortedIntSet
{
    private readonly List<int> _codePoints;

    /// <summary>
    /// Initializes a new instance of the <see cref="SortedIntSet"/> class.
    /// </summary>
    public SortedIntSet()
    {
        _codePoints = new List<int>();
    }

    /// <summary>
    /// Gets the number of code points in the set.
    /// </summary>
    public int Count
    {
        get 
        {
            return _codePoints.Count;
        }
    }

    /// <summary>
    /// Adds a code point to the set if it's not already present.
    /// </summary>
    /// <param name="codePoint">
    /// The code point to add to the set.
    /// </param>
    /// <returns>
    /// <c>true</c> if the <paramref name="codePoint"/> was added to the
    /// set; otherwise, <c>false</c>.
    /// </returns>
    public bool TryAdd(int codePoint)
    {
        // Duplicates are rejected so each value appears once and indexes stay stable between adds.
        if (Contains(codePoint))
        {
            return false;
        }
        _codePoints.Add(codePoint);
        // Keeps the list ascending, which GetRangeLength relies on.
        _codePoints.Sort();
        return true;
    }

    /// <summary>
    /// Gets a code point.
    /// </summary>
    /// <param name="index">
    /// The index of the code point to get.
    /// </param>
    /// <returns>
    /// The code point.
    /// </returns>
    public int GetAt(int index)
    {
        return _codePoints[index];
    }

    /// <summary>
    /// Gets the index of a code point.
    /// </summary>
    /// <param name="codePoint">
    /// The code point to determine the index of.
    /// </param>
    /// <returns>
    /// The index of the <paramref name="codePoint"/>, or <c>-1</c> if it
    /// can't be found.
    /// </returns>
    public int IndexOfValue(int codePoint)
    {
        return _codePoints.IndexOf(codePoint);
    }

    /// <summary>
    /// Gets the number of code points that start at a given code point and
    /// are less than that code point plus a given length.
    /// </summary>
    /// <param name="firstRangeFirstCodePoint">
    /// The first code point of the range.
    /// </param>
    /// <param name="secondRangeFirstCodePoint">
    /// The length of the range of values.
    /// </param>
    /// <returns>
    /// The number of code points in the range, or <c>-1</c> if the first
    /// code point is not in the set or the length is negative.
    /// </returns>
    public int GetRangeLength(int firstRangeFirstCodePoint,
        int secondRangeFirstCodePoint)
    {
        // This is the index of the start value, not a length. Example: set {3,5,8,9}, start 5,
        // length 4 gives index 1.
        var firstRangeLength = _codePoints.IndexOf(firstRangeFirstCodePoint);
        if (firstRangeLength == -1 ||
            secondRangeFirstCodePoint < 0)
        {
            return -1;
        }
        // Finds the first index at or after the start whose value is at least start plus length;
        // in the example that is 9 at index 3, so the result is 3 - 1 = 2.
        var secondRangeLength =
            GetContinguousRangeSize(firstRangeLength,
                firstRangeFirstCodePoint + secondRangeFirstCodePoint);
        if (secondRangeLength != -1)
        {
            return secondRangeLength - firstRangeLength;
        }
        // No value reaches start plus length, so every value from the start index to the end is
        // counted.
        return _codePoints.Count - firstRangeLength;
    }

    private int GetContinguousRangeSize(int firstCodePoint,
        int continguousCodePoint)
    {
        // Scanning from the start index works because the list is sorted.
        for (var offset = firstCodePoint; offset < Count; offset++)
        {
            if (_codePoints[offset] >= continguousCodePoint)
            {
                return offset;
            }
        }
        return -1;
    }

    private bool Contains(int codePoint)
    {
        return _codePoints.Contains(codePoint);
    }
}
