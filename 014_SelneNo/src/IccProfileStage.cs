/*
 * Passes each pixel range to ApplyColorTransform with the options' ICC profile and leaves the
 * pixels untouched when no profile is set.
 */
using System.IO;

internal abstract class IccProfileStage : TiffPixelDecoder.TiffScanlineReader
{
    protected override void PreProcessInts(int[] pixels, int start, int length)
    {
        MemoryStream iccProfile = options.IccProfile;
        if (iccProfile == null)
        {
            return;
        }

        EmbeddedResources.ApplyColorTransform(iccProfile, pixels, start, length);
    }
}
