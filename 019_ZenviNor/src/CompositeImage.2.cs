/*
 * Holds an array of images as one container, and the container itself reports zero width and
 * height. The constructor registers the composite as the container of every element. On release it
 * either disposes each live element or only clears that back-reference, depending on the flag
 * passed in.
 */
#pragma warning disable


/// <summary>
/// Groups several images into one container.
/// </summary>
internal sealed class CompositeImage : ExportImage, IImageContainer2
{
    #region Fields

    private ExportImage[] images;
    private bool disposeImages;
    private ImageThumbnail annotation;
    #endregion

    #region Constructors

    public CompositeImage(ExportImage[] images, bool disposeImages)
    {
        // The array is kept as given, not copied, and Sources returns the same instance, so
        // changes made through either are seen by the composite. images must not be null, and a
        // null element makes the loop below throw.
        this.images = images;
        this.disposeImages = disposeImages;
        foreach (ExportImage image in images)
        {
            image.SetContainer(this);
        }
    }
    #endregion

    #region Public Properties

    public override int Width
    {
        get
        {
            return 0;
        }
    }

    public override int Height
    {
        get
        {
            return 0;
        }
    }

    public int SourceCount
    {
        get
        {
            int result = this.images.Length;
            return result;
        }
    }

    public ExportImage[] Sources
    {
        get
        {
            ExportImage[] result = this.images;
            return result;
        }
    }

    public ExportImage PrimarySource
    {
        get
        {
            ExportImage result;
            // An empty array yields null instead of throwing.
            if (this.images.Length != 0)
            {
                result = this.images[0];
            }
            else
            {
                result = null;
            }

            return result;
        }
    }

    public ImageThumbnail Annotation
    {
        get
        {
            return this.annotation;
        }
        set
        {
            this.annotation = value;
        }
    }
    #endregion

    #region Protected Methods

    protected override void ReleaseManagedResources()
    {
        base.ReleaseManagedResources();
        for (int i = 0; i < this.images.Length; i++)
        {
            ExportImage image = this.images[i];
            // Null or already disposed elements are skipped, so an element disposed elsewhere is
            // neither disposed again nor detached.
            if (image != null && !image.Disposed)
            {
                if (this.disposeImages)
                {
                    image.Dispose();
                }
                else
                {
                    image.SetContainer(null);
                }
            }
        }
    }
    #endregion
}
