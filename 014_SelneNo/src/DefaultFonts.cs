/// <summary>
/// Holds one shared Regular Arial font of size 1 used as a default.
/// </summary>
internal static class DefaultFonts
{
    public static readonly SelneNo.Font DefaultFont = new SelneNo.Font("Arial", 1f, SelneNo.FontStyle.Regular);
}
