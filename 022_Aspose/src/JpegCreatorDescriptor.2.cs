internal sealed class JpegCreatorDescriptor : Aspose.PSD.IImageCreatorDescriptor, Aspose.PSD.IImageDescriptor {
    #region Implementation of IImageDescriptor
    /// <summary>
    /// Gets the supported image format.
    /// </summary>
    public Aspose.PSD.FileFormat SupportedFormat {
        get { return Aspose.PSD.FileFormat.Jpeg; }
    }
    #endregion
    #region Implementation of IImageCreatorDescriptor
    /// <summary>
    /// Checks that ImageCreator supports creatublity from <code>Aspose.PSD.ImageOptionsBase</code>.
    /// </summary>
    /// <param name="source"><code>Aspose.PSD.ImageOptionsBase</code> object to check.</param>
    /// <returns><code>true</code>, if ImageCreator supports creatublity, otherwise - <code>false</code>.</returns>
    public bool CanCreate(Aspose.PSD.ImageOptionsBase source) {
        return source is Aspose.PSD.ImageOptions.JpegOptions;
    }
    /// <summary>
    /// Creates a new instance of image creator.
    /// </summary>
    /// <returns><see cref="T:Aspose.PSD.IImageCreator"/> instance, that can be used to create <see cref="Aspose.PSD.Image"/> objects.</returns>
    public Aspose.PSD.IImageCreator CreateInstance() {
        return new JpegImageCreator();
    }
    #endregion
}
