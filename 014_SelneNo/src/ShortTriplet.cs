/// <summary>
/// Three short values.
/// </summary>
internal struct ShortTriplet
{
    /// <summary>
    /// The fields are declared out of order, but the constructor assigns them by name, so the
    /// layout does not change the values.
    /// </summary>
    public readonly short Second;
    public readonly short First;
    public readonly short Third;

    public ShortTriplet(short first, short second, short third)
    {
        this.First = first;
        this.Second = second;
        this.Third = third;
    }

    /// <summary>
    /// Each value is cast to short, so values outside the short range wrap.
    /// </summary>
    public ShortTriplet(int first, int second, int third)
        : this((short)first, (short)second, (short)third)
    {
    }

    /// <summary>
    /// Creates a triplet from the values at the given triplet index.
    /// </summary>
    public static ShortTriplet FromArray(short[] values, int index)
    {
        // Index counts triplets, not elements: index 2 reads elements 6 to 8.
        int offset = index * 3;
        return new ShortTriplet(values[offset], values[offset + 1], values[offset + 2]);
    }
}
