/*
 * Blends one channel as source plus twice the destination minus 255, clamped to 0 to 255, then
 * passes the result to PreMultiplyAlpha along with the source and the alpha values.
 */
using Aspose.PSD.FileFormats.Core.Blending;

/// <summary>
/// Represents Linear Light blend mode.
/// </summary>
internal sealed class LinearLightBlendMode : BlendModeBase
{
    public LinearLightBlendMode()
        : base(BlendMode.LinearLight)
    {
    }

    public override byte BlendPixel(byte srcValue, byte dstValue, byte maskAlpha, byte shapeAlpha, byte layerAlpha)
    {
        int srcValueF = srcValue;
        int dstValueF = dstValue;
        byte bValue;
        // Source 100 with destination 200 gives 100 + 400 - 255 = 245; source 10 with destination
        // 50 gives -145, clamped to 0.
        int result = srcValueF + (2 * dstValueF) - 255;
        if (result < 0)
        {
            result = 0;
        }
        else if (result > 255)
        {
            result = 255;
        }

        bValue = (byte)result;
        return this.PreMultiplyAlpha(srcValue, bValue, shapeAlpha, layerAlpha, maskAlpha);
    }
}
