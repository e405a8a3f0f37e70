/// <summary>
/// Inner utility class.
/// </summary>
[Label]
internal sealed class PropertyKeys
{
    /// <summary>
    /// Private constructor, so only the static fields are used.
    /// </summary>
    private PropertyKeys()
    {
    }

    public static readonly string PrimaryKey = StringTable.GetString(1523015174);

    public static readonly string SecondaryKey = StringTable.GetString(1523015396);

    /// <summary>
    /// Reads the same table entry as SecondaryKey, so both fields hold equal strings.
    /// </summary>
    public static readonly string TertiaryKey = StringTable.GetString(1523015396);

    public static readonly int MaxLength = 26;

    public static readonly int DefaultLength = 10;
}
