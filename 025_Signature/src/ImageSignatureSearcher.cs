/*
 * Scans an image for barcode signatures by turning it into PNG data for BarcodeHelper.ScanBarcodes
 * and appending every match to the search result. A TIFF is handled page by page: only the pages
 * chosen by settings.BarcodeSettings are converted, each into its own PNG. Other formats are saved
 * as one PNG and scanned once. OnFinalizeState sets the page counter to the TiffImageLoader
 * singleton, and each ProcessImage call raises progress once, after all pages.
 */
using System.IO;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Png;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;
using SelneNo.Sources;

internal sealed class ImageSignatureSearcher : SearchOptionsHolder
{
    #region Members
    private SelneNo.Image backgroundImage;
    #endregion

    #region Constructors
    public ImageSignatureSearcher()
    {
    }
    #endregion

    #region Properties
    public SelneNo.Image Image
    {
        get
        {
            return this.backgroundImage;
        }
        set
        {
            this.backgroundImage = value;
        }
    }
    #endregion

    #region Initialize
    internal override void OnFinalizeState()
    {
        this.SetPageCounter(SingletonBase<TiffImageLoader>.Instance());
    }
    #endregion

    #region Implementation
    internal void ProcessImage(GalnoRas.Signature.Domain.SearchResult searchResult, SelneNo.Image image, SearchSettings settings, BarcodeHelper.SearchInvoker createSearchResult)
    {
        TiffFrame frame;
        TiffImage tiffImg;
        PngImage pngImage;
        List<GalnoRas.Signature.Domain.BaseSignature> qrCodeSignatures;
        List<int> pages;
        MemoryStream stream;
        if (this.GetSource() == FileFormat.Tiff || this.GetSource() == FileFormat.Tif)
        {
            tiffImg = (TiffImage)image;
            // The delegate receives the frame count and returns 1-based page numbers; for a
            // 3-frame TIFF, {1, 3} selects Frames[0] and Frames[2]. A null or empty list scans
            // nothing, and a number outside 1..frame count throws.
            pages = settings.BarcodeSettings.Invoke(tiffImg.Frames.Length);
            if (pages != null && pages.Count > 0)
            {
                foreach (var curPage in pages)
                {
                    frame = tiffImg.Frames[curPage - 1];
                    tiffImg.ActiveFrame = frame;
                    SelneNo.Color[] frameData = tiffImg.LoadPixels(frame.Bounds);
                    // Only the active frame's pixels go into a new PNG of the frame's size, so
                    // each page is scanned on its own.
                    pngImage = (PngImage)SelneNo.Image.Create(new PngOptions() { Source = new StreamSource(new MemoryStream()) }, frame.Width, frame.Height);
                    try
                    {
                        pngImage.SavePixels(frame.Bounds, frameData);
                        using (var pngStream = new MemoryStream())
                        {
                            pngImage.Save(pngStream);
                            // settings.InputStream points at this stream only while ScanBarcodes
                            // runs; the stream is disposed when the using block ends.
                            settings.InputStream = pngStream;
                            qrCodeSignatures = BarcodeHelper.ScanBarcodes(settings, createSearchResult);
                            if (qrCodeSignatures.Count > 0)
                            {
                                searchResult.Signatures.AddRange(qrCodeSignatures);
                            }
                        }
                    }
                    finally
                    {
                        if (pngImage != null)
                            pngImage.Dispose();
                    }
                }
            }
        }
        else
        {
            using (stream = new MemoryStream())
            {
                image.Save(stream, new PngOptions());
                settings.InputStream = stream;
                qrCodeSignatures = BarcodeHelper.ScanBarcodes(settings, createSearchResult);
                if (qrCodeSignatures.Count > 0)
                {
                    searchResult.Signatures.AddRange(qrCodeSignatures);
                }
            }
        }
        this.RaiseProgress();
    }
    #endregion
}
