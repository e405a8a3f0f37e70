using System.Collections;

/// <summary>
/// A thin wrapper that forwards calls to an underlying <see cref="IEnumerator"/>.
/// </summary>
[Metadata("Manual porting by design.")]
[LabelAttribute12("Used in Aspose.Reporting, not required for C++ yet.")]
internal sealed class ForwardingEnumerator
{
    private readonly IEnumerator innerEnumerator;

    /// <summary>
    /// Constructs a new wrapper over a given <see cref="IEnumerator"/>
    /// </summary>
    /// <param name="enumerator">The enumerator to forward calls to</param>
    public ForwardingEnumerator(IEnumerator enumerator)
    {
        // A null enumerator is stored as is and fails at the first forwarded call.
        this.innerEnumerator = enumerator;
    }

    /// <summary>
    /// Advances the underlying enumerator.
    /// </summary>
    /// <returns>True if the enumerator moved to the next element</returns>
    public bool TryAdvance()
    {
        return innerEnumerator.MoveNext();
    }

    /// <summary>
    /// Resets the underlying enumerator.
    /// </summary>
    public void RewindEnumerator()
    {
        // Many enumerators, including those from iterator blocks, throw NotSupportedException on
        // Reset.
        innerEnumerator.Reset();
    }

    /// <summary>
    /// Gets the current element of the underlying enumerator.
    /// </summary>
    /// <returns>The current element</returns>
    public object CurrentValue()
    {
        return innerEnumerator.Current;
    }

    /// <summary>
    /// Gets the underlying enumerator.
    /// </summary>
    /// <returns>The underlying IEnumerator</returns>
    protected System.Collections.IEnumerator InnerEnumerator()
    {
        return innerEnumerator;
    }
}
