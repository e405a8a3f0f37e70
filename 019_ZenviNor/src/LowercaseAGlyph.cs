internal sealed class LowercaseAGlyph : RegisteredEntity
{
    /// <summary>
    /// Should return values from 0 to 100
    /// </summary>
    internal override double __n0eedc3885a238fdf3f77b451() => 97;

    /// <summary>
    /// Gets the label.
    /// </summary>
    /// <returns>The label.</returns>
    internal override string GetLabel() => ResourceStrings2.GetString(-923452402);
}
