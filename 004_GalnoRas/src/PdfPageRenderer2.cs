/*
 * Renders the requested PDF pages to images. The PDF is loaded from a stream, an image device is
 * built from the options' format and resolution, and each page is processed into its own memory
 * stream. The result list goes to ThumbnailRegistry.ccir before it is returned.
 */
using DraneZo.Devices;
using System.Collections.Generic;
using System.IO;

internal sealed class PdfPageRenderer2 : IEntryReader
{
    public List<ImageResult> GenerateThumbnails(Stream stream, RenderOptions3 options)
    {
        PdfLoadOptions2 loadOptions = new PdfLoadOptions2(options.GetPayload(), options.GetName());
        PdfLoader2 loader = new PdfLoader2(stream, loadOptions, true);
        try
        {
            Resolution resolution = new Resolution(options.Limit());
            ImageDevice device = SaveFormatMapper.CreateImageDevice(options.Format(), options.Position(), options.Offset(), resolution);
            // Page numbers index DraneZo Pages directly, and that collection is 1-based.
            List<int> pageNumbers = options.GetShardIdsOrDefault(loader.resource.Pages.Count);
            List<ImageResult> results = new List<ImageResult>();
            foreach (int pageNumber in pageNumbers)
            {
                // Each page gets a fresh stream that is handed to its ImageResult and is not
                // disposed here.
                Stream pageStream = new MemoryStream();
                device.Process(loader.resource.Pages[pageNumber], pageStream);
                ImageResult result = new ImageResult(pageNumber, pageStream);
                results.Add(result);
            }

            ThumbnailRegistry.ccir(results);
            return results;
        }
        finally
        {
            // The loader is released even when rendering throws, but only after every page has
            // been processed.
            loader.Dispose();
        }
    }
}
