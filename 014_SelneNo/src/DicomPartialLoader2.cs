/*
 * Feeds DICOM pixel regions through this object to a loader chosen per call. ReadPixels validates
 * the region and picks either the caller's loader or a LoaderDecorator around it. It stores that
 * choice in targetLoader, then passes this object to the image handler as both loader and scaler.
 * Each Process callback from LoadPartial is then forwarded to the stored loader.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Dicom;

/// <summary>
/// Loads DICOM pixels region by region and forwards them to a target loader.
/// </summary>
internal sealed partial class DicomPartialLoader2 : DicomPixelLoaderBase, IPartialArgb32PixelLoader, IPartialRawDataLoader, IScaler
{
    /// <summary>
    /// Set by ReadPixels before LoadPartial runs and left in place afterwards. Process relies on it
    /// being set.
    /// </summary>
    private IPartialArgb32PixelLoader targetLoader;

    public DicomPartialLoader2(Stream stream, DicomImageInfo imageInfo, DicomImageBase image)
        : base(stream, imageInfo, image)
    {
    }

    public long Scale(long value)
    {
        // For example, 100 becomes 400.
        return value * 4L;
    }

    public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        targetLoader.Process(rectangle, pixels, start, end);
    }

    protected override void ReadPixels(DicomImage image, Rectangle rectangle, int frameIndex, IPartialArgb32PixelLoader loader)
    {
        ValidateRegion(rectangle, frameIndex);
        IPartialArgb32PixelLoader target;
        if (!RuntimeInvoker.InvokeBoolWithImage(image))
        {
            target = loader;
        }
        else
        {
            target = new LoaderDecorator(image, rectangle, loader);
        }

        targetLoader = target;
        try
        {
            imageHandler.LoadPartial(rectangle, frameIndex, this, this);
        }
        finally
        {
            // Runs even when LoadPartial throws, so a decorator made for this call is disposed.
            // The caller's own loader is never disposed here.
            LoaderDecorator decorator = target as LoaderDecorator;
            if (decorator != null)
            {
                decorator.Dispose();
            }
        }
    }
}
