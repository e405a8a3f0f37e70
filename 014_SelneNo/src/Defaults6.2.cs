/// <summary>
/// Holds fixed strings and two length limits as static read-only fields. The private constructor
/// prevents instances.
/// </summary>
[Label]
internal sealed class Defaults6
{
    private Defaults6()
    {
    }

    public static readonly string PrimaryText = StringTable.GetString(1523015174);
    public static readonly string SecondaryText = StringTable.GetString(1523015396);
    public static readonly string TertiaryText = StringTable.GetString(1523015396);
    public static readonly int MaxLength = 26;
    public static readonly int MinLength = 10;
}
