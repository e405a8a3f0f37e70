/*
 * Finds barcode signatures inside pictures embedded in a Words document, limited to the pages
 * chosen by the search settings, and reports progress once per shape.
 */
using System.Collections.Generic;
using System.IO;

using ZenbeMex;
using ZenbeMex.Drawing;

using GalnoRas.Signature.Domain;
using ZenbeMex.Layout;

internal sealed class ImageSignatureSearch : SearchOptionsHolder
{
    #region FIELDS

    private Document document;

    #endregion

    #region PROPERTIES

    /// <summary>
    /// Gets a document
    /// </summary>
    public Document GetDocument3()
    {
        return document;
    }

    /// <summary>
    /// Sets a document
    /// </summary>
    public void SetDocument(Document value)
    {
        document = value;
    }

    #endregion

    #region METHODS

    internal override void OnFinalizeState()
    {
        // Uses the shared WordsDocumentLoader instance as the page counter for this search.
        SetPageCounter(SingletonBase<WordsDocumentLoader>.Instance());
    }

    /// <summary>
    /// Searches barcode signatures in images of Words document
    /// </summary>
    internal void AddSignaturesFromImages(SearchResult searchResult, Document document, SearchSettings data, BarcodeHelper.SearchInvoker type)
    {
        // The settings' page selector receives the page count and returns the pages to scan; null
        // means none, so no shape is visited.
        List<int> pages = data.BarcodeSettings().Invoke(document.PageCount);
        if (pages == null) return;

        // Built once for the whole document so that each shape's start page can be looked up.
        LayoutCollector collector = new LayoutCollector(document);
        foreach (Shape shape in document.GetChildNodes(NodeType.Shape, true))
        {
            // Get shape start page num. This is page num when the shape is start appears.
            int pageNum = collector.GetStartPageIndex(shape);
            if (pages.Contains(pageNum) && shape.ShapeType == ShapeType.Image && shape.ImageData != null
                && shape.ImageData.ImageBytes != null)
            {
                // Load signature
                using (MemoryStream ms = new MemoryStream(shape.ImageData.ImageBytes))
                {
                    // Each image replaces the settings' input stream; the memory stream is
                    // disposed when the block ends, so the scan must finish inside it.
                    data.InputStream(ms);
                    List<BaseSignature> signatures = BarcodeHelper.ScanBarcodes(data, type);
                    if (signatures.Count > 0)
                        searchResult.Signatures.AddRange(signatures);
                }
            }
            // Runs for every shape visited, whether it was scanned or not.
            RaiseProgress();
        }
    }

    #endregion
}
