/*
 * Wraps a loaded WebP image and exposes its pages as frames. Signing copies the image through a
 * memory stream, draws the matching signature image over each page of the copy and returns a new
 * sequence around that copy, so this instance's image is left as it was. Saving reuses the image's
 * original options when they are present, and Close disposes the image.
 */
using System.IO;
using System.Linq;
using SelneNo;
using SelneNo.FileFormats.Webp;

/// <summary>
/// WebP image container.
/// </summary>
internal sealed partial class WebPFrameSequence : SignatureContainer
{
    private WebPImage image;

    /// <summary>
    /// Initializes a new instance of the <see cref="WebPFrameSequence"/> class.
    /// </summary>        
    /// <param name="stream">An input stream.</param>
    public WebPFrameSequence(Stream stream)
    {
        var aspImage = ImageLoader4.LoadImage(stream) as WebPImage;

        this.Underlying = aspImage;

        // Frame wrappers get zero-based page indexes; the constructor that takes an image adds no
        // frames.
        for (var i = 0; i < this.Underlying.Pages.Length; i++)
        {
            IImageFrame framePlugin = new WebPFrameWrapper((WebPFrameBlock)this.Underlying.Pages[i], i);
            Frames.Add(framePlugin);
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WebPFrameSequence"/> class.
    /// </summary>
    /// <param name="image">An Image instance.</param>
    public WebPFrameSequence(WebPImage image)
    {
        this.Underlying = image;
    }

    internal WebPImage Underlying
    {
        get { return this.image; }
        set { this.image = value; }
    }

    /// <inheritdoc />
    public override SignatureInfo Settings()
    {
        return new SignatureInfo();
    }

    /// <inheritdoc />
    public override ISignatureHost Add3(IDocumentProperties2 properties)
    {
        var signature = properties as ImageSignature2;

        WebPImage image = null;

        // Saving and then reloading gives an independent copy to draw on.
        var memoryStream = new MemoryStream();

        this.Underlying.Save(memoryStream);
        memoryStream.Position = 0;

        image = ImageLoader4.LoadImage(memoryStream) as WebPImage;

        // Frame indexes here are one-based to match the entries, so page 1 uses Pages[0]; only the
        // first matching entry for each page is drawn.
        for (var frameIndex = 1; frameIndex <= image.Pages.Length; frameIndex++)
        {
            var pageImage = properties.GetEntries()
                .Where(entry => MatchesFrame(entry, frameIndex))
                .Select(entry => GetEntryImage(entry))
                .FirstOrDefault();

            if (pageImage != null)
            {
                if (signature != null)
                {
                    signature.LogResult(pageImage);
                }

                // The signature image is drawn at the page's top-left corner.
                var graphics = new Graphics(image.Pages[frameIndex - 1]);

                graphics.DrawImage(pageImage, 0, 0);
            }
        }

        if (signature != null)
        {
            signature.LogResult(image);
        }

        return new WebPFrameSequence(image);
    }

    /// <inheritdoc />
    protected override object CreateContent()
    {
        return this.Underlying;
    }

    /// <inheritdoc />
    public override void Save7(Stream stream, GalnoRas.Signature.Options.SaveOptions options = null)
    {
        // The options parameter is not used; the stored original options take precedence when they
        // exist.
        var originalOptions = this.Underlying.GetOriginalOptions();

        if (originalOptions != null)
        {
            this.Underlying.Save(stream, originalOptions);
        }
        else
        {
            this.Underlying.Save(stream);
        }
    }

    /// <inheritdoc />
    public override void Close()
    {
        base.Close();

        // The null-conditional call lets Close run again after the image has been released.
        this.Underlying?.Dispose();
        this.Underlying = null;
    }
}
