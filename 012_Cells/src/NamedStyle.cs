/// <summary>
/// Wraps one StyleDefinition reference.
/// </summary>
internal sealed class NamedStyle
{
    internal NamedStyle()
    { }

    internal StyleDefinition Style;
}
