/// <summary>
/// Class contains constants to handle a TGA image.
/// </summary>
[TagAttribute]
internal sealed class LabelConstants2
{
    /// <summary>
    /// The TRUEVISION characters, in ASCII.
    /// </summary>
    public static readonly string primaryLabel = "TRUEVISION";

    /// <summary>
    /// The XFILE characters, in ASCII.
    /// </summary>
    public static readonly string secondaryLabel = "-XFILE" + '\0';

    /// <summary>
    /// The XFILE characters, in ASCII.
    /// </summary>
    public static readonly string tertiaryLabel = "-XFILE" + '\0';

    /// <summary>
    /// The size in bytes of the Tga Footer.
    /// </summary>
    public static readonly int footerSize = 18 + 8;

    /// <summary>
    /// Kept separate from the labels above (TRUEVISION is 10 characters, each XFILE label 7), so
    /// editing a label does not change this count.
    /// </summary>
    public static readonly int secondaryCount = 11;
}
