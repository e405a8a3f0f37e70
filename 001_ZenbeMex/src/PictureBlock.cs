/*
 * An image block whose layout item is a Border3 placed at the origin. Its size comes from the
 * width and height of a Bitmap2 decoded from the image bytes, which is disposed right after.
 */
using System;
using System.Drawing;

internal sealed class PictureBlock : ImageBlockBase
{
    public PictureBlock(byte[] imageData) : base(imageData)
    {
    }

    protected override Drawable CreateLayoutItem()
    {
        return new Border3(PointF.Empty, this.GetSize(), base.GetImageData());
    }

    private SizeF GetSize()
    {
        Bitmap2 bitmap = new Bitmap2(base.GetImageData());
        SizeF result;
        try
        {
            result = new SizeF((float)bitmap.GetWidth(), (float)bitmap.GetHeight());
        }
        finally
        {
            ((IDisposable)bitmap).Dispose();
        }
        return result;
    }
}
