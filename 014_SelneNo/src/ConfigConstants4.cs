/// <summary>
/// Holds configuration keys and lengths.
/// </summary>
[Label]
internal sealed class ConfigConstants4
{
#pragma warning disable 1591

    /// <summary>
    /// FirstKey and SecondKey read the same string table id, so both hold the same text.
    /// </summary>
    public static readonly string FirstKey
        = StringTable.GetString(1523015396);

    public static readonly string SecondKey
        = StringTable.GetString(1523015396);

    public static readonly string ThirdKey
        = StringTable.GetString(1523015174);

    /// <summary>
    /// FirstLength and SecondLength are plain integers; this class does not tie them to any of the
    /// keys.
    /// </summary>
    public static readonly int FirstLength
        = 26;

    public static readonly int SecondLength
        = 10;

#pragma warning restore 1591

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigConstants4"/> class.
    /// </summary>
    private ConfigConstants4()
    {
    }
}
