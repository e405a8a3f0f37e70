/*
 * Builds an ImageState for an image. Readiness is recorded through wmd only when the image
 * implements IReadinessCheck, and otherwise the state keeps its defaults.
 */
using Aspose.PSD;

internal static partial class ImageStateFactory
{
    public static ImageState CreateImageState(Image image)
    {
        ImageState result = new ImageState();
        IReadinessCheck readinessCheck = image as IReadinessCheck;
        if (readinessCheck != null)
        {
            result.wmd(readinessCheck.IsReady());
        }

        return result;
    }

    internal partial struct ImageState
    {
        private bool ready;
    }
}
