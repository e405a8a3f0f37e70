/// <summary>
/// Holds two versionable values and a running number.
/// </summary>
internal sealed class SequencedSlots
{
    /// <summary>
    /// The first value.
    /// </summary>
    private IVersionable first;

    /// <summary>
    /// The second value.
    /// </summary>
    private IVersionable second;

    /// <summary>
    /// The running number.
    /// </summary>
    private int counter;

    /// <summary>
    /// Initializes a new instance of the SequencedSlots class.
    /// </summary>
    public SequencedSlots()
    {
    }

    /// <summary>
    /// Gets the first value.
    /// </summary>
    internal IVersionable GetFirst()
    {
        // Either slot may be null until it is set.
        return this.first;
    }

    /// <summary>
    /// Sets the first value.
    /// </summary>
    internal void SetFirst(IVersionable value)
    {
        this.first = value;
    }

    /// <summary>
    /// Gets the second value.
    /// </summary>
    internal IVersionable GetSecond()
    {
        return this.second;
    }

    /// <summary>
    /// Sets the second value.
    /// </summary>
    internal void SetSecond(IVersionable value)
    {
        this.second = value;
    }

    /// <summary>
    /// Returns the current number and increments it.
    /// </summary>
    internal int NextNumber()
    {
        // The counter is post-incremented, so the first call returns 0; for example three calls
        // return 0, 1 and 2. It is not synchronised, and after int.MaxValue it wraps to a negative
        // value.
        return this.counter++;
    }
}
