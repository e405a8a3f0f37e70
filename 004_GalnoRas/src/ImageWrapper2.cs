/*
 * Wraps a System.Drawing Image loaded from bytes, a stream or an existing Image, and exposes it
 * through IStreamBuffer. Length reports the height and Position the width, both 0 when no image is
 * held. Write encodes the image into a caller's stream in the requested format, the two PNG
 * helpers build on Write, and Dispose releases the image.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

internal sealed class ImageWrapper2 : IStreamBuffer, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Image image;

    public ImageWrapper2(byte[] data)
    {
        // The image reads from this stream for its whole lifetime, so it is left open.
        MemoryStream stream = StreamHelper.ToMemoryStream(data);
        SetImage(Image.FromStream(stream));
    }

    public ImageWrapper2(Stream stream)
    {
        // Image.FromStream reads from its stream while the image is in use, so the caller must
        // keep this stream open.
        SetImage(Image.FromStream(stream));
    }

    public ImageWrapper2(Image image)
    {
        SetImage(image);
    }

    public Image GetImage()
    {
        return image;
    }

    private void SetImage(Image value)
    {
        image = value;
    }

    public int Length()
    {
        Image current = GetImage();
        if (current == null)
        {
            return 0;
        }
        return current.Height;
    }

    public int Position()
    {
        Image current = GetImage();
        if (current == null)
        {
            return 0;
        }
        return current.Width;
    }

    public bool CanWrite()
    {
        if (GetImage() == null || Length() <= 0)
        {
            return false;
        }
        // Writing needs an image with both a positive height and a positive width.
        return Position() > 0;
    }

    public void Write(Stream stream, ImageFormatInfo format)
    {
        ImageFormat imageFormat = format.ToImageFormat();
        GetImage().Save(stream, imageFormat);
    }

    public MemoryStream ToMemoryStream()
    {
        // The caller owns this stream, and its Position is left where Save stopped, so it must be
        // moved back to 0 before reading.
        MemoryStream stream = new MemoryStream();
        Write(stream, ImageFormatInfo.GetPng());
        return stream;
    }

    public byte[] ToArray()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            Write(stream, ImageFormatInfo.GetPng());
            // ToArray copies the whole buffer whatever the Position is, so no rewind is needed
            // here.
            return stream.ToArray();
        }
    }

    public void Dispose()
    {
        GetImage()?.Dispose();
    }
}
