/// <summary>
/// Holds two fixed file names as shared read-only strings.
/// </summary>
internal sealed class Labels2
{
    internal static readonly string PrimaryText = "Codepage.json";
    internal static readonly string SecondaryText = "GlyphList.txt";
}
