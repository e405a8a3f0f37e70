/*
 * Holds a GDI+ bitmap that is created blank, decoded from bytes or taken from a texture brush, and
 * writes it to streams as PNG, as JPEG or through an encoder chosen by EncoderKind. SetBitmap
 * records the image's format code when the bitmap is assigned, so GetFormat reads that stored
 * code. Each constructor marks the bitmap as owned, and Dispose or ReleaseBitmap frees it. After
 * that, the size, pixel and save members need a bitmap that is still present.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Diagnostics;

internal sealed class BrushWrapper : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool ownsBitmap;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Bitmap bitmap;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ImageFormatCode imageFormat;
    public BrushWrapper(int width, int height)
    {
        this.SetBitmap(ImageUtilities.CreateArgbBitmap(width, height));
        this.ownsBitmap = true;
    }
    public BrushWrapper(byte[] data)
    {
        // The MemoryStream stays open because a GDI+ bitmap decoded from a stream needs that
        // stream for as long as the bitmap lives.
        this.SetBitmap(new Bitmap(new MemoryStream(data)));
        this.ownsBitmap = true;
    }
    public BrushWrapper(System.Drawing.TextureBrush brush)
    {
        // The brush's image getter returns a copy, which this wrapper owns; releasing it leaves the brush usable.
        this.SetBitmap((Bitmap)brush.Image);
        this.ownsBitmap = true;
    }
    private void SetBitmap(Bitmap value)
    {
        this.bitmap = value;
        this.imageFormat = BiffStreamReader.adlq(this.bitmap.RawFormat);
    }
    public void Dispose()
    {
        this.ReleaseBitmap();
        GC.SuppressFinalize(this);
    }
    public void ReleaseBitmap()
    {
        // Clearing the field means a second release, or Dispose after an explicit release, does
        // nothing.
        if (this.ownsBitmap && this.bitmap != null)
        {
            this.bitmap.Dispose();
            this.bitmap = null;
        }
    }
    public int GetWidth()
    {
        return this.bitmap.Width;
    }
    public int GetHeight()
    {
        return this.bitmap.Height;
    }
    public ImageFormatCode GetFormat()
    {
        return this.imageFormat;
    }
    public System.Drawing.Imaging.PixelFormat GetPixelFormat()
    {
        return this.bitmap.PixelFormat;
    }
    public Bitmap GetBitmap()
    {
        return this.bitmap;
    }
    public void SetPixel(int x, int y, System.Drawing.Color color)
    {
        this.bitmap.SetPixel(x, y, color);
    }
    public void Save(System.IO.Stream stream, ImageFormatCode format)
    {
        // PNG uses the GDI+ encoder directly, JPEG uses a fixed quality of 80, and GIF takes the
        // LZW path with the stream left open; any other code throws InvalidOperationException.
        switch (format)
        {
        case ImageFormatCode.PNG:
            WritePng(this.bitmap, stream);
            return;
        case ImageFormatCode.JPEG:
            WriteJpeg(this.bitmap, stream, 80);
            return;
        case ImageFormatCode.GIF:
            WriteEncoded(this.bitmap, stream, EncoderKind.Lzw, false);
            return;
        default:
            break;
        }
        throw new InvalidOperationException(StringPool.Lookup(-187858555));
    }
    /// <summary>
    /// Uses the same JPEG path as Save, but the caller chooses the quality instead of 80.
    /// </summary>
    public void SaveJpeg(System.IO.Stream stream, int quality)
    {
        WriteJpeg(this.bitmap, stream, quality);
    }
    public void SaveEncoded(System.IO.Stream stream, EncoderKind compression, bool closeStream)
    {
        WriteEncoded(this.bitmap, stream, compression, closeStream);
    }
    private static void WritePng(Bitmap bitmap, System.IO.Stream stream)
    {
        bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
    }
    private static void WriteJpeg(Bitmap bitmap, System.IO.Stream stream, int quality)
    {
        ImageWriter3.bojk(bitmap, stream, quality);
    }
    /// <summary>
    /// JPEG and encoded output both go to ImageWriter3.bojk, and the overload is picked by the
    /// argument types.
    /// </summary>
    private static void WriteEncoded(Bitmap bitmap, System.IO.Stream stream, EncoderKind compression, bool closeStream)
    {
        ImageWriter3.bojk(bitmap, stream, compression, closeStream);
    }
}
