/// <summary>
/// Exposes two single-character strings, a bullet-style dot and a degree sign.
/// </summary>
internal static class Glyphs
{
    public static readonly string Bullet = char.ToString('∙');

    public static readonly string Degree = char.ToString('°');
}
