using System;
using System.Drawing;
using System.IO;

/// <summary>
/// A raster image held in memory (System.Drawing).
/// </summary>
internal sealed class Bitmap2 : IDisposable
{
    private readonly Bitmap bitmap;

    /// <summary>
    /// Decodes the image in the given file bytes.
    /// </summary>
    internal Bitmap2(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (Image image = Image.FromStream(stream))
            bitmap = new Bitmap(image);
    }

    private Bitmap2(Bitmap bitmap)
    {
        this.bitmap = bitmap;
    }

    internal int GetWidth() { return bitmap.Width; }

    internal int GetHeight() { return bitmap.Height; }

    /// <summary>
    /// A new image holding the given part of this one.
    /// </summary>
    internal Bitmap2 Crop(Rectangle rect)
    {
        return new Bitmap2(bitmap.Clone(rect, bitmap.PixelFormat));
    }

    public void Dispose()
    {
        bitmap.Dispose();
    }
}
