/// <summary>
/// Holds read-only static labels and lengths; the private constructor blocks instances, and
/// SecondLabel and ThirdLabel come from the same string-table key.
/// </summary>
[Label]
internal sealed class DicomConstants2
{
    private DicomConstants2()
    {
    }

    public static readonly string FirstLabel = StringTable.GetString(1523015174);
    public static readonly string SecondLabel = StringTable.GetString(1523015396);
    public static readonly string ThirdLabel = StringTable.GetString(1523015396);
    public static readonly int FirstLength = 26;
    public static readonly int SecondLength = 10;
}
