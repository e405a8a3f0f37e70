/*
 * Wraps an Image together with an ownership flag. Own makes Dispose dispose the image, while
 * Borrow leaves it alone. SetOwnsImage can change the flag later.
 */
using SelneNo;

internal sealed class ImageHandle : System.IDisposable
{
    private Image image;
    private bool ownsImage;

    private ImageHandle(Image image, bool dispose)
    {
        this.image = image;
        this.SetOwnsImage(dispose);
    }

    public bool GetOwnsImage()
    {
        return this.ownsImage;
    }

    public void SetOwnsImage(bool value)
    {
        this.ownsImage = value;
    }

    public Image GetImage()
    {
        return this.image;
    }

    public static ImageHandle Borrow(Image image)
    {
        return new ImageHandle(image, false);
    }

    public static ImageHandle Own(Image image)
    {
        return new ImageHandle(image, true);
    }

    /// <summary>
    /// The reference is not cleared, so a second call on an owning handle disposes the image again.
    /// </summary>
    public void Dispose()
    {
        if (!this.GetOwnsImage())
        {
            return;
        }
        if (this.image == null)
        {
            return;
        }
        this.image.Dispose();
    }
}
