/// <summary>
/// Symbol strings.
/// </summary>
internal static class SymbolStrings
{
    /// <summary>
    /// The bullet operator.
    /// </summary>
    public static readonly string Bullet = char.ToString('∙');

    /// <summary>
    /// The degree sign.
    /// </summary>
    public static readonly string Degree = char.ToString('°');
}
