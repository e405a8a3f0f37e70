/*
 * Verifies barcode and QR code signatures in a held image by turning it into an in-memory image
 * stream and scanning that stream for each verify option. VerifyPages walks the TextVerifyOptions
 * in the list. CDR and CMX images are rasterized to PNG one page at a time, and any other image is
 * saved once. Each stream goes to VerifyImageStream, whose scanned result is imported into the
 * options and sets their validity. SetImage must be called before VerifyPages, otherwise
 * VerifyPages returns without touching any option.
 */
using SelneNo;
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cmx;
using SelneNo.ImageOptions;
using GalnoRas.Signature.Options;
using System.Collections.Generic;
using System.IO;

internal sealed class ImageVerifier : StyleSourceBinding, IImageHolder
{
    /// <summary>
    /// Backing field for Image() and SetImage(); VerifyPages reads it and casts it to CdrImage or
    /// CmxImage to match the document format.
    /// </summary>
    Image __tmpImage;

    public Image Image()
    {
        return __tmpImage;
    }

    public void SetImage(Image value)
    {
        __tmpImage = value;
    }

    public System.Drawing.Image RenderImage(bool base64Encoded) { return ImageSignature3.LoadDrawingImage(this); }


    /// <summary>
    /// Sets the content handler to the shared ImageSaver instance from TypeCache before the binding
    /// is used.
    /// </summary>
    internal override void OnPrepare() { SetContentHandler(TypeCache<ImageSaver>.GetOrCreate()); }

    /// <summary>
    /// Checks the document for signatures.
    /// </summary>
    /// <param name="verifyOptions">The verify options.</param>
    internal void VerifyPages(List<VerifyOptions> verifyOptions)
    {
        var image = Image();
        if (image == null)
        {
            return;
        }

        foreach (VerifyOptions options in verifyOptions)
        {
            // Options that are not TextVerifyOptions are left unchanged, but the cancellation
            // check still runs for them.
            var textVerifyOptions = options as TextVerifyOptions;
            if (textVerifyOptions != null)
            {
                // Validity starts equal to HasPageSelection. The page loops depend on this
                // starting value, and formats with no pages to check keep it.
                textVerifyOptions.SetValid(textVerifyOptions.HasPageSelection());

                if (GetDocumentFormat() == DocumentFormat2.Cdr)
                {
                    var cdrImage = (CdrImage)image;
                    // GetPageIndexes receives the page count. If it returns a null or empty list,
                    // the CDR branch skips verification and validity keeps its starting value.
                    var pageNumbers = textVerifyOptions.GetPageIndexes(cdrImage.Pages.Length);
                    if (pageNumbers != null && pageNumbers.Count > 0)
                    {
                        textVerifyOptions.SetValid(textVerifyOptions.HasPageSelection());
                        foreach (var pageNumber in pageNumbers)
                        {
                            // With a page selection, checking continues only while every page so
                            // far has passed. For example, if page 2 of 1,2,3 fails, IsValid
                            // becomes false and page 3 is skipped. Without a selection, IsValid
                            // starts false and pages are checked until one passes, so a single
                            // passing page is enough.
                            if (textVerifyOptions.HasPageSelection() && textVerifyOptions.IsValid || !textVerifyOptions.HasPageSelection() && !textVerifyOptions.IsValid)
                            {
                                // Page numbers are treated as 1-based, so number 1 reads Pages[0].
                                var cdrImagePage = (CdrImagePage)cdrImage.Pages[pageNumber - 1];
                                // Rasterizes the vector page at its own width and height so the
                                // scanner sees the page at its native size.
                                var pngOptions = new PngOptions
                                {
                                    VectorRasterizationOptions = new CdrRasterizationOptions
                                    {
                                        PageSize = new Size(cdrImagePage.Width, cdrImagePage.Height)
                                    }
                                };
                                var rasterized = new MemoryStream();
                                try
                                {
                                    cdrImagePage.Save(rasterized, pngOptions);
                                    textVerifyOptions.SetValid(VerifyImageStream(textVerifyOptions, rasterized));
                                }
                                finally
                                {
                                    rasterized.Dispose();
                                }
                            }

                            // If progress reporting returns false, only this page loop ends. The
                            // outer loop then continues unless cancellation is set.
                            if (!RaiseProcessProgress())
                            {
                                break;
                            }
                        }
                    }
                }
                else if (GetDocumentFormat() == DocumentFormat2.Cmx)
                {
                    // Same flow as the CDR branch, using CMX page and rasterization types.
                    var cmxImage = (CmxImage)image;
                    var pageNumbers = textVerifyOptions.GetPageIndexes(cmxImage.Pages.Length);
                    if (pageNumbers != null && pageNumbers.Count > 0)
                    {
                        textVerifyOptions.SetValid(textVerifyOptions.HasPageSelection());
                        foreach (var pageNumber in pageNumbers)
                        {
                            if (textVerifyOptions.HasPageSelection() && textVerifyOptions.IsValid || !textVerifyOptions.HasPageSelection() && !textVerifyOptions.IsValid)
                            {
                                var cmxImagePage = (CmxImagePage)cmxImage.Pages[pageNumber - 1];
                                var pngOptions = new PngOptions
                                {
                                    VectorRasterizationOptions = new CmxRasterizationOptions
                                    {
                                        PageSize = new Size(cmxImagePage.Width, cmxImagePage.Height)
                                    }
                                };
                                var rasterized = new MemoryStream();
                                try
                                {
                                    cmxImagePage.Save(rasterized, pngOptions);
                                    textVerifyOptions.SetValid(VerifyImageStream(textVerifyOptions, rasterized));
                                }
                                finally
                                {
                                    rasterized.Dispose();
                                }
                            }

                            if (!RaiseProcessProgress())
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // cache other images to be read from the stream
                    var ms = new MemoryStream();
                    try
                    {
                        // Formats other than CDR and CMX are saved whole and verified once, with
                        // no page selection applied.
                        image.Save(ms);
                        textVerifyOptions.SetValid(VerifyImageStream(textVerifyOptions, ms));
                    }
                    finally
                    {
                        if (ms != null)
                            ms.Dispose();
                    }
                }
            }

            // Cancellation is checked after each option is processed, so the current option always
            // finishes first.
            if (GetIsCanceled())
            {
                return;
            }
        }
    }

    /// <summary>
    /// Scans the stream with the decoder that matches the runtime option type. When options.Text is
    /// null or empty, no scan or import happens, and the result comes from a fresh
    /// SignatureSettings2.
    /// </summary>
    private bool VerifyImageStream(TextVerifyOptions options, Stream data)
    {
        var scannedText = new SignatureSettings2();
        if (!string.IsNullOrEmpty(options.Text))
        {
            var barcodeVerifyOptions = options as BarcodeVerifyOptions;
            if (barcodeVerifyOptions != null)
            {
                scannedText = BarcodeVerifier2.VerifyBarcode(data, barcodeVerifyOptions);
            }
            else
            {
                var qrCodeVerifyOptions = options as QrCodeVerifyOptions;
                if (qrCodeVerifyOptions != null)
                {
                    scannedText = BarcodeVerifier2.VerifyQrCode(data, qrCodeVerifyOptions);
                }
            }

            // This import also happens when the options are neither barcode nor QR options; in
            // that case the unscanned default object is passed.
            options.ImportSignature(scannedText);
        }

        return scannedText.Visible();
    }
}
