/// <summary>
/// Holds five static values set once by the static constructor: three keys read from the string
/// table and two fixed counts, 26 and 10.
/// </summary>
[LabelAttribute]
internal sealed class AppConstants
{
    /// <summary>
    /// The private constructor keeps the class from being instantiated.
    /// </summary>
    private AppConstants()
    {
        return;
    }

    public static readonly string FirstKey;
    public static readonly string SecondKey;
    public static readonly string ThirdKey;
    public static readonly int LetterCount;
    public static readonly int DigitCount;

    static AppConstants()
    {
        FirstKey = StringTable.GetString(1523015174);
        SecondKey = StringTable.GetString(1523015396);
        ThirdKey = StringTable.GetString(1523015396);
        LetterCount = 26;
        DigitCount = 10;
        return;
    }
}
