/// <summary>
/// Shared one-character strings for the bullet operator and the degree sign.
/// </summary>
internal static class Symbols
{
    public static readonly string BulletSymbol = char.ToString('∙');
    public static readonly string DegreeSymbol = char.ToString('°');
}
