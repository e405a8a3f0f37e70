/*
 * Replaces every 64-bit pixel that equals the converted noValue, or is zero, with the converted
 * noValue64, editing the caller's array in place. It then hands the area on: to the wrapped loader
 * when that loader accepts 64-bit pixels, otherwise through PixelLoaderHelper.ProcessRowsArgb32.
 */
#nullable disable
using System.Drawing;
#pragma warning disable RS2008
#pragma warning disable IDE1006
#pragma warning disable IDE0040
#pragma warning disable CS1591

internal sealed class DefaultPixelLoader : PartialArgbLoaderWrapper, SelneNo.IPartialArgb64PixelLoader, SelneNo.IPartialArgb32PixelLoader
{
    public void Process64(SelneNo.Rectangle areaRectangle, long[] argb64Values, SelneNo.Point sourcePosition, SelneNo.Point destPosition)
    {
        long noValueArgb64 = ColorConversion4.ToArgb64(noValue);
        for (int i = 0; i < argb64Values.Length; i++)
        {
            if (argb64Values[i] == noValueArgb64 || argb64Values[i] == 0)
            {
                argb64Values[i] = ColorConversion4.ToArgb64(noValue64);
            }
        }
        SelneNo.IPartialArgb64PixelLoader loader64 = loader as SelneNo.IPartialArgb64PixelLoader;
        if (loader64 != null)
        {
            loader64.Process64(areaRectangle, argb64Values, sourcePosition, destPosition);
        }
        else
        {
            // The fallback passes this object, not the wrapped loader, to the row helper.
            PixelLoaderHelper.ProcessRowsArgb32(this, areaRectangle, argb64Values, sourcePosition, destPosition);
        }
    }
}
