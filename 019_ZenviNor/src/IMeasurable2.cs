/// <summary>
/// Item that can be compared with another and has a weight.
/// </summary>
internal interface IMeasurable2
{
    /// <summary>
    /// Compares this item with another.
    /// </summary>
    /// <param name="other">The other item.</param>
    TypedValue CompareTo2(IMeasurable2 other);

    /// <summary>
    /// Gets the weight.
    /// </summary>
    double GetWeight8();
}
