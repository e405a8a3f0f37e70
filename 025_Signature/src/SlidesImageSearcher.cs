/*
 * Scans pictures placed on presentation slides for barcodes and collects every signature found.
 * SearchImages takes slide numbers from the barcode settings and pulls the image from each
 * picture-filled auto shape or picture frame on those slides. It encodes that image as PNG into
 * memory and hands it to BarcodeHelper.ScanBarcodes through settings.InputStream.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.Slides;
using GalnoRas.Signature.Domain;

/// <summary>
/// Searches barcode signatures in images of presentation slides.
/// </summary>
internal sealed class SlidesImageSearcher : SearchOptionsHolder
{
    internal Presentation Presentation { get; set; }

    internal override void OnFinalizeState()
    {
        // Makes the shared SlidesPresentationLoader instance this searcher's page counter.
        SetPageCounter(SingletonBase<SlidesPresentationLoader>.Instance());
    }

    internal void SearchImages(SearchResult result, Presentation presentation, SearchSettings settings, BarcodeHelper.SearchInvoker invoker)
    {
        // The returned numbers are 1-based, as the slide index below subtracts one; a null list
        // means no slide is scanned.
        List<int> pages = settings.BarcodeSettings.Invoke(presentation.Slides.Count);
        if (pages != null)
        {
            foreach (int pageNumber in pages)
            {
                foreach (IShape shape in presentation.Slides[pageNumber - 1].Shapes)
                {
                    IPPImage image = null;
                    AutoShape autoShape = shape as AutoShape;
                    // Auto shapes are checked for a picture fill and picture frames for their
                    // picture; every step of each chain is null-checked, so shapes without an
                    // image are skipped.
                    if (autoShape != null)
                    {
                        if (autoShape.FillFormat != null && autoShape.FillFormat.PictureFillFormat != null &&
                            autoShape.FillFormat.PictureFillFormat.Picture != null &&
                            autoShape.FillFormat.PictureFillFormat.Picture.Image != null)
                        {
                            image = autoShape.FillFormat.PictureFillFormat.Picture.Image;
                        }
                    }
                    else if (shape is PictureFrame)
                    {
                        IPictureFrame frame = (IPictureFrame)shape;
                        if (frame.PictureFormat != null && frame.PictureFormat.Picture != null &&
                            frame.PictureFormat.Picture.Image != null)
                        {
                            image = frame.PictureFormat.Picture.Image;
                        }
                    }
                    if (image != null)
                    {
                        using (MemoryStream stream = new MemoryStream())
                        {
                            // Each image is re-encoded as PNG before scanning, whatever format it
                            // was stored in.
                            image.SystemImage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                            settings.InputStream = stream;
                            List<BaseSignature> signatures = BarcodeHelper.ScanBarcodes(settings, invoker);
                            if (signatures.Count > 0)
                            {
                                result.Signatures.AddRange(signatures);
                            }
                        }
                    }
                }
                // Progress is raised once per slide, after all its shapes, not once per image.
                RaiseProgress();
            }
        }
    }
}
