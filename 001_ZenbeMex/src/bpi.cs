/// <summary>
/// Accepts a shape of type avy through a single SetShape method.
/// </summary>
internal interface IShapeSetter
{
    void SetShape(avy shape);
}

internal sealed class CharTables
{
    internal static char[] Whitespace;
    internal static char[] Punctuation;
    internal static char[] Delimiters;
}
