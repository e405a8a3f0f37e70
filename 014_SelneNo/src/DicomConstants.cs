/// <summary>
/// Holds fixed DICOM-related texts and lengths and cannot be instantiated. PrimaryText and
/// SecondaryText read the same string-table entry.
/// </summary>
[Label]
internal sealed class DicomConstants
{
    private DicomConstants()
    {
    }
    public static readonly string PrimaryText = StringTable.GetString(1523015396);
    public static readonly string SecondaryText = StringTable.GetString(1523015396);
    public static readonly string TertiaryText = StringTable.GetString(1523015174);
    public static readonly int RecordLength = 26;
    public static readonly int HeaderLength = 10;
}
