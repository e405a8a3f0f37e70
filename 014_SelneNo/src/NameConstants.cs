/// <summary>
/// Holds fixed string and integer values as static readonly fields, and the private constructor
/// blocks creating instances.
/// </summary>
internal sealed class NameConstants
{
    private NameConstants()
    {
    }

    public static readonly string PrimaryName = "2";

    public static readonly string SecondaryName = "0";

    public static readonly string TertiaryName = "0";

    public static readonly int ImageFlPropertyIndex = 26;

    public static readonly int DigitCount = 10;
}
