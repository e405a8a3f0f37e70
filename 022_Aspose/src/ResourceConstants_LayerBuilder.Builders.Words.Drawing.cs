/// <summary>
/// Holds three decoded label strings, the second and third from the same table entry, plus the
/// integer limits 26 and 9; the class cannot be instantiated.
/// </summary>
[LabelAttribute3]
internal sealed class ResourceConstants
{
    private ResourceConstants()
    {
    }

    public static readonly string PrimaryLabel = StringTable.DecodeString(2109498718);
    public static readonly string SecondaryLabel = StringTable.DecodeString(2109498707);
    public static readonly string TertiaryLabel = StringTable.DecodeString(2109498707);
    public static readonly int FirstLimit = 26;
    public static readonly int SecondLimit = 9;
}
