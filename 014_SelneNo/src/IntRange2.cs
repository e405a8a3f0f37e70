using System.Collections.Generic;

/// <summary>
/// Represents a range of consecutive integers that is its own enumerator
/// </summary>
internal sealed class IntRange2 : IEnumerable<int>, IEnumerator<int>
{
    /// <summary>
    /// Start of the range
    /// </summary>
    private readonly int rangeStartIndex;

    /// <summary>
    /// Length of the range
    /// </summary>
    private readonly int rangeLength;

    /// <summary>
    /// Current position in range
    /// </summary>
    private int currentLetterPos;

    /// <summary>
    /// Initializes a new instance of the <see cref="IntRange2"/> class.
    /// </summary>
    /// <param name="start">Starting pos</param>
    /// <param name="length">Range length</param>
    public IntRange2(int start, int length)
    {
        rangeStartIndex = start;
        rangeLength = length;
        // Reset puts the position one before the start, so the first MoveNext yields start.
        Reset();
    }

    /// <summary>
    /// Returns Current Position in Range
    /// </summary>
    public int Current { get => currentLetterPos; }

    /// <summary>
    /// Returns Current Position in Range as an object
    /// </summary>
    object System.Collections.IEnumerator.Current { get => currentLetterPos; }

    /// <summary>
    /// Move to next position
    /// </summary>
    /// <returns>TRUE if the range has a next position</returns>
    public bool MoveNext()
    {
        // The last value is start + length - 1; e.g. start 3 and length 4 yield 3, 4, 5, 6, and a
        // length of zero or less yields nothing.
        if (currentLetterPos >= rangeStartIndex + rangeLength - 1)
        {
            return false;
        }

        currentLetterPos++;
        return true;
    }

    /// <summary>
    /// Resets <see cref="IEnumerator{T}">Enumerator</see>
    /// </summary>
    public void Reset()
    {
        currentLetterPos = rangeStartIndex - 1;
    }

    /// <summary>
    /// Gets ths <see cref="IEnumerator{T}">Enumerator</see> for this range
    /// </summary>
    /// <returns><see cref="IEnumerator{T}">Enumerator</see></returns>
    public IEnumerator<int> GetEnumerator()
    {
        // Every caller gets this same object and nothing resets it here, so after one full pass a
        // new foreach yields nothing until Reset is called.
        return this;
    }

    /// <summary>
    /// Gets the non-generic enumerator for this range
    /// </summary>
    /// <returns></returns>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// Does nothing
    /// </summary>
    public void Dispose()
    {
    }
}
