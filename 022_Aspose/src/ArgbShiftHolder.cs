/// <summary>
/// shiftOrder gives the shifts for R, G, B, then A: 16, 8, 0, 24.
/// </summary>
internal class ArgbShiftHolder : ArgbBase
{
    public ArgbShiftHolder()
    {
    }

    /// <summary>
    /// Bit shifts of the ARGB components
    /// </summary>
    internal static int[] shiftOrder = new int[] { 16, 8, 0, 24 };
}
