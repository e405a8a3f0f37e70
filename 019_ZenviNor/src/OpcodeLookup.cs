/// <summary>
/// Maps a ColorModel3 to an int by indexing one of two static tables with its numeric value.
/// </summary>
internal sealed class OpcodeLookup
{
    private static int[] firstTable;
    private static int[] secondTable;

    public static int LookupFirst(ColorModel3 model)
    {
        return firstTable[(int)model];
    }

    public static int LookupSecond(ColorModel3 model)
    {
        return secondTable[(int)model];
    }
}
