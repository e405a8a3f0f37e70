/// <summary>
/// Static read-only constants. The private constructor blocks instances, and SecondaryKey and
/// TertiaryKey come from the same table entry.
/// </summary>
[ConstantsMarker]
internal sealed class ResourceKeys {
    private ResourceKeys() {
    }
    public static readonly string PrimaryKey = StringTable.szd(1625565652);

    public static readonly string SecondaryKey = StringTable.szd(1625565656);
    public static readonly string TertiaryKey = StringTable.szd(1625565656);
    public static readonly int MaxCount = 26;
    public static readonly int MinCount = 11;}
