/// <summary>
/// Branch-free sign helpers: shifting an int right by 31 gives -1 for negatives and 0 otherwise,
/// and OR-ing 1 turns that into -1 or 1.
/// </summary>
internal sealed class BitMath3
{
    public static int SignMask(int value)
    {
        return value >> 31;
    }

    public static int SignOrOne(int value)
    {
        return (value >> 31) | 1;
    }
}
