/// <summary>
/// Static read-only labels and thresholds 26 and 9; PrimaryLabel and SecondaryLabel share one
/// string entry, and the private constructor blocks instances.
/// </summary>
[LabelAttribute3]
internal sealed class Defaults
{
    private Defaults()
    {
    }

    public static readonly string PrimaryLabel = StringTable.DecodeString(2109498707);

    public static readonly string SecondaryLabel = StringTable.DecodeString(2109498707);

    public static readonly string TertiaryLabel = StringTable.DecodeString(2109498718);

    public static readonly int ThresholdLarge = 26;

    public static readonly int ThresholdSmall = 9;
}
