/// <summary>
/// Maps an EntityColor to an int by using its numeric value as an index into a static array.
/// </summary>
internal sealed class LookupTable3
{
    private static int[] lookup;
    public static int GetLookup(EntityColor color)
    {
        return LookupTable3.lookup[(int)color];
    }
}
