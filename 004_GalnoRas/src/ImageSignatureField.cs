using SelneNo;

using SD = System.Drawing;

/// <summary>
/// ImageSignatureField class.
/// </summary>
internal sealed class ImageSignatureField : DocumentInfoProcess, IImageHolder
{
    /// <summary>
    /// The sign image
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Image signImage;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageSignatureField" /> class.
    /// </summary>
    /// <param name="settings">The settings.</param>
    internal ImageSignatureField(GalnoRas.Signature.SignatureSettings settings) : base(TypeCache<ConfigVerifier>.GetOrCreate(), TypeCache<ImageDocumentInfoLoader>.GetOrCreate(), TypeCache<ImageMetadataExtractor>.GetOrCreate(), settings)
    { this.SetContentHandler(TypeCache<ImageSaver>.GetOrCreate()); }

    /// <summary>
    /// Gets the sign image.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public Image Image()
    {
        return this.signImage;
    }

    /// <summary>
    /// Sets the sign image.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void SetImage(Image value)
    {
        // The value is stored as given, with no check, so null is accepted.
        this.signImage = value;
    }

    /// <summary>
    /// Gets the image.
    /// </summary>
    /// <param name="PreserveWidth">Not used.</param>
    /// <returns></returns>
    public SD::Image RenderImage(bool PreserveWidth)
    {
        // PreserveWidth is ignored. Loading and rendering go to ImageSignature3, which receives
        // this field as the image holder.
        return ImageSignature3.LoadDrawingImage(this);
    }
}
