/*
 * Multiplies the backdrop and source channel bytes, then mixes the product with the backdrop
 * through BlendTwoChannels using the given ratios.
 */
using Aspose.PSD.FileFormats.Core.Blending;

/// <summary>
/// Implements blend operation for Multiply mode
/// </summary>
internal sealed class MultiplyBlend : BlendModeBase
{
    #region Constructor

    public MultiplyBlend() : base(BlendMode.Multiply)
    {
    }
    #endregion

    #region Overrided methods
    public override byte Blend(byte cb, byte cs, byte cbRatio, byte csRatio, byte cbBits)
    {
        // Shifting by 8 divides by 256: 200 × 128 = 25600 gives 100, and 255 × 255 gives 254.
        byte cr = (byte)(cb * cs >> 8);
        return BlendTwoChannels(cb, cr, csRatio, cbBits, cbRatio);
    }
    #endregion
}
