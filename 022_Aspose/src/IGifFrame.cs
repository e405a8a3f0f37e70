/*
 * Exposes read-only frame time, top, left and disposal method, plus GetImage, which returns a
 * RasterImage.
 */
using Aspose.PSD;

internal interface IGifFrame
{
    int FrameTime
    {
        get;
    }

    int FrameTop
    {
        get;
    }

    int FrameLeft
    {
        get;
    }

    DisposalKind DisposalMethod
    {
        get;
    }

    RasterImage GetImage();
}
