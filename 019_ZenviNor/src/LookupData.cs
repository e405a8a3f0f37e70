/// <summary>
/// Holds two static read-only byte arrays, FirstTable and SecondTable.
/// </summary>
internal static class LookupData
{
    public static readonly byte[] FirstTable;
    public static readonly byte[] SecondTable;
}
