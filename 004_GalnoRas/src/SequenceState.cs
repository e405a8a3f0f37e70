/// <summary>
/// Holds three 64-bit state words. After construction only the second one changes, and only through
/// Advance.
/// </summary>
internal sealed class SequenceState
{
    private ulong first;
    private ulong third;
    private ulong second;

    /// <summary>
    /// Initializes a new instance of the <see cref="SequenceState"/> class.
    /// </summary>
    /// <param name="state0">The state0.</param>
    /// <param name="state1">The state1.</param>
    /// <param name="state2">The state2.</param>
    internal SequenceState(ulong state0, ulong state1, ulong state2)
    {
        this.SetFirst(state0);
        this.SetThird(state2);
        this.SetSecond(state1);
    }

    /// <summary>
    /// Gets the current state (the first state).
    /// </summary>
    public ulong GetFirst()
    {
        return this.first;
    }

    /// <summary>
    /// Sets the current state (the first state).
    /// </summary>
    private void SetFirst(ulong value)
    {
        this.first = value;
    }

    /// <summary>
    /// Gets the current state (the third state).
    /// </summary>
    public ulong GetThird()
    {
        return this.third;
    }

    /// <summary>
    /// Sets the current state (the third state).
    /// </summary>
    private void SetThird(ulong value)
    {
        this.third = value;
    }

    /// <summary>
    /// Gets the current state (the second state).
    /// </summary>
    public ulong GetSecond()
    {
        return this.second;
    }

    /// <summary>
    /// Sets the current state (the second state).
    /// </summary>
    private void SetSecond(ulong value)
    {
        this.second = value;
    }

    /// <summary>
    /// Add to the current state (the second state).
    /// </summary>
    /// <param name="delta">The delta.</param>
    public void Advance(int delta)
    {
        // delta is cast to ulong and added without a check, so the result wraps modulo 2^64. A
        // delta of -1 becomes 0xFFFFFFFFFFFFFFFF and lowers the second word by one.
        this.SetSecond(this.GetSecond() + (ulong)delta);
    }
}
