/*
 * Base for loaders that render a rectangle of an image through a region filler. The constructor
 * maps the decode state's title to a formatCode from 0 to 3, and a title matching none leaves it
 * at its default of 0. Render checks the rectangle, then runs the subclass's RenderCore under a
 * lock on the image's data stream container, so renders of the same image run one at a time. The
 * Validate overloads are size checks for subclasses to call.
 */
using System;
using System.IO;
using ZenviNor;

internal abstract class ImageLoaderBase2 : ImageLoader3
{
    protected readonly Stream stream;
    protected readonly ImageDecodeState state;
    protected readonly ImageCodecBase rasterizer;
    protected readonly int formatCode;

    protected ImageLoaderBase2(Stream stream, ImageDecodeState state, ImageCodecBase rasterizer)
    {
        this.stream = stream;
        this.state = state;
        this.rasterizer = rasterizer;

        string title = state.GetTitle();
        if (title == ResourceStrings2.GetString(-923661490))
        {
            formatCode = 0;
        }
        else if (title == ResourceStrings2.GetString(-923560224))
        {
            formatCode = 1;
        }
        else if (title == ResourceStrings2.GetString(-923661476))
        {
            formatCode = 2;
        }
        else if (title == ResourceStrings2.GetString(-923369099))
        {
            formatCode = 3;
        }
    }

    public void Render(DicomImage image, Rectangle rectangle, int flags, IRegionFiller filler)
    {
        // Width and height must be positive and the origin non-negative; a rectangle at (-1,0)
        // fails even when its size is fine.
        if (rectangle.Width <= 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923661528), ResourceStrings2.GetString(-923661507));
        }

        if (rectangle.Height <= 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923661071), ResourceStrings2.GetString(-923661114));
        }

        if (rectangle.Left < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923661127), ResourceStrings2.GetString(-923661170));
        }

        if (rectangle.Top < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923661197), ResourceStrings2.GetString(-923661192));
        }

        lock (image.DataStreamContainer.SyncRoot)
        {
            RenderCore(image, rectangle, flags, filler);
        }
    }

    protected void Validate(int width, int height, byte[] data)
    {
        // The product is taken in long so large sizes cannot wrap; 2048x2048 needs 16,777,216
        // bytes, one past the limit, so it throws, while 2048x2047 passes.
        if ((long)height * width * 4 > 16777215)
        {
            throw new OutOfMemoryException(ResourceStrings2.GetString(-923661266));
        }

        if (width == 0 || height == 0 || data.Length < 1)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923661255));
        }
    }

    protected void Validate(Rectangle rectangle, int flags)
    {
        // The width is compared with state.GetLeft() and the height with state.GetTop(); the
        // rectangle's position is not checked here.
        if (rectangle.Width > state.GetLeft() || rectangle.Height > state.GetTop())
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923660856), ResourceStrings2.GetString(-923660835));
        }
    }
}
