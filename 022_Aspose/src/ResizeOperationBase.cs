/*
 * Abstract resize step that passes the original and new dimensions, the inner loader and a cache
 * to PixelLoaderBase2. It also has a field for resize settings.
 */
using Aspose.PSD;

#pragma warning disable 108

internal abstract class ResizeOperationBase : PixelLoaderBase2
{
    ImageResizeSettings resizeSettings;

    public ResizeOperationBase(int width, int height, int newWidth, int newHeight, IPartialArgb32PixelLoader loader, Cache cache)
        : base(width, height, newWidth, newHeight, loader, cache)
    {
    }
}

#pragma warning restore 108
