/// <summary>
/// The shift fields come before BitDepths, so they are set first and the array holds 16, 8, 0, 24.
/// </summary>
internal sealed class BitDepthTable : ContextBase, ArgbBase
{
    private static int redShift = 24;

    private static int greenShift = 16;

    private static int blueShift = 8;

    private static int alphaShift = 0;

    internal static int[] BitDepths =
    {
        greenShift,
        blueShift,
        alphaShift,
        redShift
    };
}
