using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;

/// <summary>
/// Base class for all image ports.
/// </summary>
[Metadata("Manual porting by design.")]
internal class ImageHolder2 : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Image image;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ImageKind frameInfo;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool hasInvalidResolution;

    /// <summary>
    /// Implementation of IDisposable pattern.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Call Dispose() explicitly.
    /// </summary>
    public void Release()
    {
        // Unlike Dispose, this skips GC.SuppressFinalize.
        this.Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
        // The field is cleared so repeated disposal is harmless. After disposal, the size and
        // resolution getters throw NullReferenceException.
        if (disposing && this.image != null)
        {
            this.image.Dispose();
            this.image = null;
        }
    }

    protected void SetImage(Image value)
    {
        image = value;
    }

    /// <summary>
    /// The image for this port.
    /// </summary>
    internal Image GetImage()
    {
        return this.image;
    }

    /// <summary>
    /// The kind of this image.
    /// </summary>
    public ImageKind GetFrameInfo()
    {
        return this.frameInfo;
    }

    protected void SetFrameInfo(ImageKind value)
    {
        frameInfo = value;
    }

    /// <summary>
    /// Width of the image for this port.
    /// </summary>
    public int GetWidth()
    {
        return this.image.Width;
    }

    /// <summary>
    /// Height of the image for this port.
    /// </summary>
    public int GetHeight()
    {
        return this.image.Height;
    }

    /// <summary>
    /// Horizontal resolution of this image
    /// </summary>
    public float GetHorizontalResolution()
    {
        // Images flagged as lacking a resolution report 96 dpi on both axes.
        if (this.hasInvalidResolution)
        {
            return 96;
        }

        return this.image.HorizontalResolution;
    }

    /// <summary>
    /// Vertical resolution of this image
    /// </summary>
    public float GetVerticalResolution()
    {
        if (this.hasInvalidResolution)
        {
            return 96;
        }

        return this.image.VerticalResolution;
    }

    protected void SetImageFromBytes(byte[] b)
    {
        using (MemoryStream ms = new MemoryStream(b))
        {
            SetImageFromStream(ms);
        }
    }

    protected void SetImageFromStream(Stream ms)
    {
        ImageKind imageKind = ImageDecoder.GetKind(ms);
        // Only the resolution flag is computed here. The image itself must be set separately
        // through SetImage.
        this.hasInvalidResolution = ImageDecoder.IsResolutionless(imageKind) || ImageDecoder.ReadHeader(ms, imageKind).IsResolutionMissing();
    }

    protected void NormalizeResolution()
    {
        // This does nothing unless the image was flagged, and it requires the image to be set.
        if (this.hasInvalidResolution)
        {
            // A 96 dpi copy replaces the original, which is disposed. Clearing the flag makes the
            // getters read the copy's real resolution.
            var bitmap = new Bitmap(this.image);
            bitmap.SetResolution(96, 96);
            this.image.Dispose();
            this.image = bitmap;
            this.hasInvalidResolution = false;
        }
    }
}
