/*
 * Turns the bytes of one extracted image into a DocumentImage during indexing. OCR text and
 * similarity hashes are each computed only when the options enable them for that image's location.
 * Each step catches its own exceptions and reports them through searchIndex.Index, so a failure in
 * one step does not stop the other. Before the result is built, the hash frames and a stream over
 * the raw bytes are also passed to searchIndex.IndexImages.
 */
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The static class contains the methods for image processing
/// </summary>
static class ImageIndexer
{
    /// <summary>
    /// Process the extracted image during data indexing and create the DocumentImage object
    /// </summary>
    public static DocumentImage BuildDocumentImage(ResourcePath resourcePath, int imageIndex, ImageLocation imageLocation, byte[] imageContent,
        ISearchIndex searchIndex, OcrIndexingOptions ocrIndexingOptions, ImageIndexingOptions imageIndexingOptions)
    {
        string tempDocumentContent;
        List<DocumentField> imageDocumentFields = new List<DocumentField>();

        // Get text from image by using OCR connector
        if (ocrIndexingOptions.OcrConnector != null)
        {
            // Each location (separate, embedded, container item) has its own switch, and any other
            // ImageLocation value skips OCR.
            if ((imageLocation == ImageLocation.SeparateImage && ocrIndexingOptions.EnabledForSeparateImages) ||
                (imageLocation == ImageLocation.Embedded && ocrIndexingOptions.EnabledForEmbeddedImages) ||
                (imageLocation == ImageLocation.ContainerItem && ocrIndexingOptions.EnabledForContainerItemImages))
            {
                try
                {
                    OcrContext context = new OcrContext(new MemoryStream(imageContent), imageLocation, string.Empty);
                    tempDocumentContent = ocrIndexingOptions.OcrConnector.Recognize(context);

                    // A null or empty recognition result adds no field, so the returned field
                    // array can be empty.
                    if (!string.IsNullOrEmpty(tempDocumentContent))
                    {
                        DocumentField documentOcrField = new DocumentField("EmbeddedImageOcr", tempDocumentContent);
                        imageDocumentFields.Add(documentOcrField);
                    }
                }
                catch (System.Exception e)
                {
                    string errorMessage = "Error during text recognition in image" + System.Environment.NewLine + e.ToString();
                    searchIndex.Index(errorMessage, false);
                }
            }
        }

        // Calculate image similarity hash
        List<ImageFrame> foundImageHashFrames = new List<ImageFrame>();
        if ((imageLocation == ImageLocation.SeparateImage && imageIndexingOptions.EnabledForSeparateImages) ||
            (imageLocation == ImageLocation.Embedded && imageIndexingOptions.EnabledForEmbeddedImages) ||
            (imageLocation == ImageLocation.ContainerItem && imageIndexingOptions.EnabledForContainerItemImages))
        {
            try
            {
                // Each returned hash becomes a frame numbered by its position, so three hashes
                // yield frames 0, 1 and 2.
                ulong[] hashes = ImageHasher.ComputeHashes(new MemoryStream(imageContent));
                for (int i = 0; i < hashes.Length; ++i)
                {
                    ImageFrame frame = new ImageFrame(i, hashes[i]);
                    foundImageHashFrames.Add(frame);
                }
            }
            catch (System.Exception e)
            {
                // If hashing throws, the error text is indexed and the method goes on with
                // whatever frames were added.
                string errorMessage = "Error during hash calculation for image" + System.Environment.NewLine + e.ToString();
                searchIndex.Index(errorMessage, false);
            }
        }

        // IndexImages gets its own stream starting at position zero, separate from the streams
        // given to the OCR connector and the hasher.
        MemoryStream destinationStream = new MemoryStream(imageContent);

        searchIndex.IndexImages(resourcePath.GetRootName(), resourcePath.GetSegments(), imageIndex, foundImageHashFrames.ToArray(), destinationStream);

        // The same frames go to IndexImages and into the result, each through its own ToArray
        // copy.
        return new DocumentImage(imageIndex, imageDocumentFields.ToArray(), foundImageHashFrames.ToArray());
    }
}
