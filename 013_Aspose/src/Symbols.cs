/// <summary>
/// Holds two one-character strings, a bullet and a degree sign.
/// </summary>
internal static class Symbols
{
    public static readonly string Bullet = char.ToString('∙');
    public static readonly string Degree = char.ToString('°');
}
