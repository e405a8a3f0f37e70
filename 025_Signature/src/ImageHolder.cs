/// <summary>
/// Signing context that holds an image
/// </summary>
internal sealed class ImageHolder : SigningContext
{
    private SelneNo.Image _aspImage;

    /// <summary>
    /// Creates instance of image holder
    /// </summary>
    public ImageHolder() { }

    /// <summary>
    /// Gets the image.
    /// </summary>
    /// <returns>SelneNo.Image</returns>
    public SelneNo.Image Image()
    {
        return _aspImage;
    }

    /// <summary>
    /// Sets the image.
    /// </summary>
    /// <param name="aspImage">The asp image.</param>
    public void Image(SelneNo.Image aspImage)
    {
        _aspImage = aspImage;
    }

    /// <summary>
    /// Sets the page counter and secondary handler that image signing uses when its state is
    /// finalized.
    /// </summary>
    internal override void OnFinalizeState()
    {
        SetPageCounter(SingletonBase<TiffImageLoader>.Instance());
        SetSecondaryHandler(SingletonBase<ImageLoaderProvider>.Instance());
    }

    /// <summary>
    /// Both sizes are reset to zero in the finally block, so they are cleared even when loading
    /// throws.
    /// </summary>
    internal override void Finish()
    {
        try
        {
            GetLoader().Load(this);
        }
        finally
        {
            GetLoadOptions().SetSizeInMegabytes(0d);
            GetSaveOptions().SetSizeMb(0d);
        }
    }
}
