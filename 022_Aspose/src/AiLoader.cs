using Aspose.PSD;
using Aspose.PSD.FileFormats.Ai;
using Aspose.PSD.ProgressManagement;

/// <summary>
/// Loader for AI documents.
/// </summary>
internal sealed class AiLoader : IAiLoader
{
    #region Public Methods

    /// <summary>
    /// Loads the document from specified source.
    /// </summary>
    /// <param name="source">The source of the document.</param>
    /// <param name="options">Settings for loading an image.</param>
    /// <param name="format">Specifies the AI format version.</param>
    /// <returns>The loaded image.</returns>
    public RasterImageBase LoadDocument(StreamContainer source, LoadOptions options, AiFormatVersion format)
    {
        // Two progress steps: one before loading and one after it completes.
        ProgressReporter progress = ProgressFactory.Create(2, (IProgressReporter)options);
        ProgressHelper.TryRaiseEvent(progress, EventType.RelativeProgress);
        AiImage2 image = new AiImage2(source);
        // The format version is set before Load runs.
        image.SetFormatVersion(format);
        image.Load();

        ProgressHelper.TryRaiseEvent(progress, EventType.RelativeProgress);

        return image;
    }

    #endregion

}
