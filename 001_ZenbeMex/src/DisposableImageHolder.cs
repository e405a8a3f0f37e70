/*
 * Base for classes that own a System.Drawing Image, set through SetImage, plus a BlockKind3 tag.
 * DetectResolution inspects the source bytes with ByteTransform and sets a flag. While the flag is
 * set, both DPI getters report 96 instead of the image's own values. ForceResolution96 makes that
 * real by swapping in a 96-dpi Bitmap copy.
 */
using System;
using System.Drawing;
using System.IO;

internal class DisposableImageHolder : IDisposable
{
    protected DisposableImageHolder()
    {
    }

    public void Dispose()
    {
        this.Dispose2(true);
        System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposes the image and clears the field so a new image can be set; repeated calls are
    /// harmless because a null image is skipped.
    /// </summary>
    public void Reset()
    {
        this.Dispose2(true);
    }

    protected virtual void Dispose2(bool disposing)
    {
        if (disposing && this.image != null)
        {
            this.image.Dispose();
            this.image = null;
        }
    }

    protected void SetImage(Image value)
    {
        this.image = value;
    }

    internal Image GetImage()
    {
        return this.image;
    }

    public BlockKind3 GetImageData()
    {
        return this.imageKind;
    }

    protected void SetImageData(BlockKind3 value)
    {
        this.imageKind = value;
    }

    /// <summary>
    /// Needs an image to be set; after Reset or Dispose the field is null and this throws
    /// NullReferenceException.
    /// </summary>
    public int GetWidth()
    {
        return this.image.Width;
    }

    public int GetHeight()
    {
        return this.image.Height;
    }

    public float GetHorizontalDpi()
    {
        if (!this.needsResolutionFix)
        {
            return this.image.HorizontalResolution;
        }
        return 96f;
    }

    public float GetVerticalDpi()
    {
        if (!this.needsResolutionFix)
        {
            return this.image.VerticalResolution;
        }
        return 96f;
    }

    protected void DetectResolution(byte[] data)
    {
        MemoryStream memoryStream = new MemoryStream(data);
        try
        {
            this.DetectResolution(memoryStream);
        }
        finally
        {
            memoryStream.Dispose();
        }
    }

    protected void DetectResolution(Stream stream)
    {
        BlockKind3 kind = ByteTransform.abom(stream);
        // The flag is set when either check is true: the one on the detected kind alone, or the
        // evvi() result of the check on the stream with that kind.
        this.needsResolutionFix = (ByteTransform.abom(kind) || ByteTransform.abom(stream, kind).evvi());
    }

    /// <summary>
    /// Copies the image into a new Bitmap at 96 by 96 dpi, disposes the old image and clears the
    /// flag. It does nothing unless DetectResolution set the flag first.
    /// </summary>
    protected void ForceResolution96()
    {
        if (this.needsResolutionFix)
        {
            Bitmap bitmap = new Bitmap(this.image);
            bitmap.SetResolution(96f, 96f);
            this.image.Dispose();
            this.image = bitmap;
            this.needsResolutionFix = false;
        }
    }

    private Image image;

    private BlockKind3 imageKind;

    private bool needsResolutionFix;
}
