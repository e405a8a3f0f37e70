/// <summary>
/// Masks that keep the lowest n bits.
/// </summary>
internal static class BitMasks
{
    #region Fields

    /// <summary>
    /// Mask of the lowest n bits at index n.
    /// </summary>
    internal static readonly int[] masks = { 0, 1, 3, 7, 15, 31, 63, 127, 255, 511, 1023, 2047, 4095, 8191, 0x3FFF, 0x7FFF, 0xFFFF };

    #endregion
}
