/// <summary>
/// Saves exported images and returns the name the output refers to. Each image goes to exactly one
/// place: the package stream from GetStream when there is one, otherwise a stream supplied by the
/// saving callback, otherwise a new file in the output directory. The callback may rename the image
/// before the path is built, and NotifyImageSaving lets it see images whose bytes are not written
/// here. Every generated name takes the next number from one counter.
/// </summary>
internal sealed class ImageExporter3 : OutputPathResolver
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ImageExporter3"/> class.
    /// </summary>
    /// <param name="outputDir">Output directory for images.</param>
    /// <param name="outputStream">Output stream for images.</param>
    /// <param name="localImagesDir">Local images directory.</param>
    /// <param name="imagesFolderAlias">Images folder alias.</param>
    /// <param name="callback">Callback notified when an image is saved.</param>
    internal ImageExporter3(
        string outputDir,
        IOutputStream outputStream,
        string localImagesDir,
        string imagesFolderAlias,
        string unique,
        bool enableSavingCallback,
        ZenbeMex.Saving.IImageSavingCallback callback)
        : base(outputDir, outputStream, localImagesDir, imagesFolderAlias, unique, false, enableSavingCallback)
    {
        savingCallback = callback;
    }

    /// <summary>
    /// Saves the image data and returns the name of the saved file.
    /// </summary>
    /// <param name="shape">Shape which contains image data.</param>
    /// <param name="imageBytes">Content of the image that shall be saved.</param>
    /// <param name="startIndex">Start index of the range of bytes to save.</param>
    /// <param name="count">Count of bytes in the range to save.</param>
    /// <param name="format">File format of the image. Used to get image extension.</param>
    /// <param name="isImageAvailable">A flag specifies image has been retrieved/preserved</param>
    /// <returns>
    /// File name of the image.
    /// </returns>
    internal string SaveImage(
        ZenbeMex.Drawing.ShapeBase shape,
        byte[] imageBytes,
        int startIndex,
        int count,
        BlockKind3 format,
        bool isImageAvailable)
    {
        string text = StyleRegistry.GetFileExtension(format);
        string text2 = GenerateFileName(text);
        string text3 = CombineWithOutputDirectory(text2);
        PartStream partStream = null;
        // The callback sees the generated name and may replace it, so the full path is rebuilt
        // from whatever name it leaves.
        if (savingCallback != null)
        {
            ZenbeMex.Saving.ImageSavingArgs imageSavingArgs = new ZenbeMex.Saving.ImageSavingArgs(shape, isImageAvailable, text2);
            savingCallback.ImageSaving(imageSavingArgs);
            text2 = imageSavingArgs.ImageFileName;
            text3 = CombineWithOutputDirectory(text2);
            if (imageSavingArgs.HasImageStream())
            {
                partStream = imageSavingArgs.GetImageStream();
            }
        }

        // The package stream wins even when the callback supplied its own stream, and it stores
        // the bytes under the possibly renamed name with the format's content type.
        if (GetStream() != null)
        {
            GetStream().Add(new ImageResource(StyleRegistry.GetContentType(format), text2, imageBytes, startIndex, count));
        }
        else if (partStream != null)
        {
            partStream.GetStream().Write(imageBytes, startIndex, count);
        }
        else
        {
            // File.Create truncates any file already at that path before the bytes are written.
            EnsureOutputDirectory();
            using (System.IO.FileStream fileStream = System.IO.File.Create(text3))
            {
                fileStream.Write(imageBytes, startIndex, count);
            }
        }

        // Complete runs whenever the callback supplied a stream, whichever destination received
        // the bytes.
        if (partStream != null)
        {
            partStream.Complete();
        }

        return ResolveFileName(text3);
    }

    /// <summary>
    /// Lets the callback react without any bytes being written here. It still uses up a counter
    /// number and completes any stream the callback returned.
    /// </summary>
    internal void NotifyImageSaving(ZenbeMex.Drawing.ShapeBase shape, BlockKind3 streamType, bool isImageAvailable)
    {
        if (savingCallback != null)
        {
            string fileExtension = StyleRegistry.GetFileExtension(streamType);
            string text = GenerateFileName(fileExtension);
            ZenbeMex.Saving.ImageSavingArgs imageSavingArgs = new ZenbeMex.Saving.ImageSavingArgs(shape, isImageAvailable, text);
            savingCallback.ImageSaving(imageSavingArgs);
            if (imageSavingArgs.HasImageStream())
            {
                imageSavingArgs.GetImageStream().Complete();
            }
        }
    }

    private string GenerateFileName(string fileExtension)
    {
        // Incremented first, so the first name uses 1. The base name comes from GetBaseName for
        // file output and from a fixed string-table entry when a package stream is set.
        imageCounter++;
        string str = ((GetStream() == null) ? GetBaseName() : StringTable.GetString(1247211506));
        return string.Format(StringTable.GetString(1247789928), (object)str, (object)FormatHelper.FormatLongGrouped(imageCounter), (object)fileExtension);
    }

    private readonly ZenbeMex.Saving.IImageSavingCallback savingCallback;

    private int imageCounter;
}
