using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using DraneZo;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Represents a PDF signature search engine.
/// </summary>
internal sealed class PdfSignatureSearcher : SearchResultWalker, ISignatureHandler2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PdfSignatureSearcher"/> class.
    /// </summary>
    /// <param name="signatureSettings">The signature settings.</param>
    internal PdfSignatureSearcher(SignatureSettings signatureSettings)
        : base(TypeCache<ComparisonCacheHolder>.GetOrCreate(), TypeCache<PdfMetadataReader2>.GetOrCreate(), signatureSettings)
    {
        SetContentHandler(TypeCache<PdfDocumentLoader3>.GetOrCreate());
    }

    /// <summary>
    /// Gets or sets the document.
    /// </summary>
    /// <value>
    /// The document.
    /// </value>
    public DraneZo.Document PdfDocument { get; set; }

    internal override void Visit(SearchResult searchResult, SearchOptions searchOptions, SignatureSearchParameters parameters, BarcodeVerifier2.SearchHandler handler)
    {
        //designate a list of pages
        List<int> pageNumbers = parameters.GetLoader().Invoke(PdfDocument.Pages.Count);
        if (pageNumbers != null)
        {
            // In the cycle we process pages from the selected page list    
            foreach (var pageNumber in pageNumbers)
            {
                // load page in document object model
                var page = PdfDocument.Pages[pageNumber];

                // process page with ImagePlacementAbsorber
                var absorber = new ImagePlacementAbsorber();
                page.Accept(absorber);
                for (var i = 1; i <= absorber.ImagePlacements.Count; i++)
                {
                    // Image placement
                    var imagePlacement = absorber.ImagePlacements[i];

                    var xImage = imagePlacement.Image;
                    var fileType = GalnoRas.Signature.Domain.FileType.PNG;
                    using (var stream = new MemoryStream())
                    {
                        // Each image is re-encoded as PNG in memory so the barcode search always
                        // reads one format. The stream lives only for this image.
                        xImage.Save(stream, ImageFormat.Png);

                        parameters.SetStream(stream);

                        // process page
                        var imageSignatures = BarcodeVerifier2.SearchBarcodes(new SearchContext3(searchOptions, parameters, pageNumber, handler, fileType));
                        if (imageSignatures.Count > 0)
                        {
                            // apply page height and width to image signature
                            foreach (var imageSignature in imageSignatures)
                            {
                                // PDF coordinates start at the bottom-left, so the top is page
                                // height - LLY - height. For example, 842 - 100 - 50 = 692.
                                imageSignature.ApplyBounds((int)imagePlacement.Rectangle.LLX, (int)(page.Rect.Height - imagePlacement.Rectangle.LLY - imagePlacement.Rectangle.Height), (int)imagePlacement.Rectangle.Width, (int)imagePlacement.Rectangle.Height);
                            }
                            // add page image signature to result image
                            searchResult.Signatures.AddRange(imageSignatures);

                        }
                    }
                }

                // Stops before the remaining pages when progress reporting returns false.
                // Signatures found so far are kept and still logged.
                if (!RaiseProcessProgress())
                {
                    break;
                }
            }
            LogSearchResult(searchOptions, pageNumbers.Count);
        }
    }
}
