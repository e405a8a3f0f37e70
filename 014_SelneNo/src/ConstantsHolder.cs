    /// <summary>
    /// Shared constant values.
    /// </summary>
[Label]
internal sealed class ConstantsHolder  
{
    /// <summary>
    /// The private constructor leaves only the static fields usable.
    /// </summary>
    ConstantsHolder()
    {
        
    }

    public static readonly string PrimaryText = StringTable.GetString(1523015396);

    /// <summary>
    /// This uses the same string-table key as PrimaryText, so both fields hold the same string.
    /// </summary>
    public static readonly string SecondaryText = StringTable.GetString(1523015396);

    public static readonly string TertiaryText = StringTable.GetString(1523015174);

    public static readonly int AlphabetSize = 26;

    public static readonly int DigitCount = 10;
}
