/*
 * Checks barcode images in a word-processing document against each barcode verify option of the
 * matching class and reports the collection's overall IsValid. For each option it gathers the
 * selected pages and uses a LayoutCollector to find the start page of every image shape in the
 * document. A page is crossed off once one of its images passes BarcodeHelper.VerifyBarcode.
 */
using System.Collections.Generic;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using GalnoRas.Signature.Options;
using ShapeType = ZenbeMex.Drawing.ShapeType;

/// <summary>
/// Verifies barcode signatures in Word documents.
/// </summary>
internal sealed class WordsBarcodeVerifier : SingletonBase<WordsBarcodeVerifier>, IVerifier
{
    /// <summary>
    /// Verifies the document.
    /// </summary>
    /// <param name="document">A document.</param>
    /// <returns>True if signature is valid</returns>
    public bool Verify(VerifyOptionsHolder document)
    {
        // Returns false through IsValid when the document is not an ZenbeMex Document.
        Document wordsDocument = document.GetDocument() as Document;

        if (wordsDocument != null)
        {
            foreach (VerifyOptions verifyOptions in document.VerifyOptions.GetBarcodeOptions())
            {
                WordsVerifyBarcodeOptions options = verifyOptions as WordsVerifyBarcodeOptions;
                if (options != null)
                {
                    options.SetValid(false);
                    List<int> pages = options.GetPageNumbers(wordsDocument.PageCount);
                    int initialPages = pages.Count;
                    if (pages != null && pages.Count > 0)
                    {
                        // Create collector
                        LayoutCollector layoutCollector = new LayoutCollector(wordsDocument);
                        // Check all shapes for barcode 
                        foreach (Shape shape in wordsDocument.GetChildNodes(NodeType.Shape, true))
                        {
                            // Get current page
                            int currentPage = layoutCollector.GetStartPageIndex(shape);
                            if (pages.Contains(currentPage) && shape.ShapeType == ShapeType.Image &&
                                shape.ImageData != null && shape.ImageData.ImageBytes != null)
                            {
                                using (
                                    MemoryStream stream = new MemoryStream(shape.ImageData.ImageBytes)
                                    )
                                {
                                    if (BarcodeHelper.VerifyBarcode(stream, (VerifyBarcodeOptions) options))
                                    {
                                        // Removing the page also stops later images on that page
                                        // from being checked, since Contains then fails for it.
                                        pages.Remove(currentPage);
                                    }
                                }
                            }
                            // Progress is raised once per shape, whether or not it is a checked
                            // image.
                            document.RaiseProgress();
                        }
                        // With an explicit page selection every selected page needs a match;
                        // otherwise one match is enough. For pages 1, 2 and 3 with matches on 1
                        // and 3, only page 2 remains, so a selection is invalid while no selection
                        // is valid.
                        options.SetValid(options.HasPageSelection() ? pages.Count == 0 : pages.Count < initialPages);
                    }
                }
            }
        }
        return document.VerifyOptions.IsValid;
    }
}
