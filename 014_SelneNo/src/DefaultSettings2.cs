/// <summary>
/// Default font settings.
/// </summary>
[Label]
internal sealed class DefaultSettings2
{
    /// <summary>
    /// The private constructor leaves the static fields as the only way to use the type.
    /// </summary>
    private DefaultSettings2()
    {
    }

    public static readonly string DefaultFontName = StringTable.GetString(1523015396);

    /// <summary>
    /// This reads the same string entry as DefaultFontName, so both fields are equal.
    /// </summary>
    public static readonly string DefaultFamilyName = StringTable.GetString(1523015396);

    public static readonly string FallbackFontName = StringTable.GetString(1523015174);

    public static readonly int DefaultFontSize = 26;

    public static readonly int MinFontSize = 10;
}
