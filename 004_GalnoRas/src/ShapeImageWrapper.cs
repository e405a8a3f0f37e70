/*
 * Exposes a document shape's picture as an image source. The constructor captures the shape's
 * image data, plus its bounds and size as computed by WordDocumentFormat. Later reads and writes
 * go through that image data by saving it to, or loading it from, an in-memory stream. Frame,
 * region and size are plain stored values that callers may overwrite.
 */
using System.IO;
using ZenbeMex.Drawing;

internal sealed class ShapeImageWrapper : IImageSource
{
    private ImageData imageData;
    private int frame;
    private System.Drawing.Rectangle region;
    private System.Drawing.Size size;

    public ShapeImageWrapper(Shape shape)
    {
        SetImageData(shape.ImageData);
        SetRegion(WordDocumentFormat.GetShapeBounds(shape));
        SetSize(WordDocumentFormat.GetShapeSize(shape));
    }

    private ImageData GetImageData()
    {
        return imageData;
    }

    private void SetImageData(ImageData value)
    {
        imageData = value;
    }

    public int FrameCount()
    {
        return frame;
    }

    public void SetFrame(int value)
    {
        frame = value;
    }

    public System.Drawing.Rectangle Region()
    {
        return region;
    }

    public void SetRegion(System.Drawing.Rectangle value)
    {
        region = value;
    }

    public System.Drawing.Size Size()
    {
        return size;
    }

    public void SetSize(System.Drawing.Size value)
    {
        size = value;
    }

    /// <summary>
    /// Saves the image data into a temporary stream and rewinds it so the loader starts at the
    /// first byte; the stream is disposed when the method returns.
    /// </summary>
    public SelneNo.Image Image()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            GetImageData().Save(stream);
            stream.Seek(0L, SeekOrigin.Begin);
            return ImageLoader10.LoadImageFromStream(stream);
        }
    }

    /// <summary>
    /// Replaces the shape's picture: the new image is serialized, and the stream is rewound before
    /// the image data reads from it.
    /// </summary>
    public void SetImage2(SelneNo.Image image)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            image.Save(stream);
            stream.Position = 0;
            GetImageData().SetImage(stream);
        }
    }

    /// <summary>
    /// Returns an open stream positioned at the start, which the caller must dispose, or null if
    /// saving the image data throws.
    /// </summary>
    public Stream OpenStream()
    {
        MemoryStream stream = new MemoryStream();
        try
        {
            GetImageData().Save(stream);
            stream.Seek(0L, SeekOrigin.Begin);
            return stream;
        }
        catch
        {
            return null;
        }
    }
}
