/// <summary>
/// Represents constants.
/// </summary>
internal static class Symbols
{
    /// <summary>
    /// The bullet.
    /// </summary>
    public static readonly string BulletSymbol = char.ToString('∙');

    /// <summary>
    /// The degree.
    /// </summary>
    public static readonly string DegreeSymbol = char.ToString('°');
}
