/*
 * Verifies barcodes in an image for each image barcode option. TIFF sources are checked frame by
 * frame: each selected page's pixels are copied into a fresh in-memory PNG of the same size, saved
 * to a stream and passed to VerifyStream, with validity carried across pages in the option itself.
 * Any other format is saved whole into one stream and checked once. The result is the combined
 * IsValid of data.VerifyOptions.
 */
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Png;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;
using SelneNo.Sources;
using GalnoRas.Signature.Options;

/// <summary>
/// Facade for verifying barcodes in Images.
/// </summary>
internal sealed class ImageBarcodeVerifier : SingletonBase<ImageBarcodeVerifier>, IVerifier
{
    public bool Verify(VerifyOptionsHolder data)
    {
        Image image = data.GetDocument() as Image;
        if (image != null)
        {
            foreach (VerifyOptions item in data.VerifyOptions.GetBarcodeOptions())
            {
                ImagesVerifyBarcodeOptions options = item as ImagesVerifyBarcodeOptions;
                if (options != null)
                {
                    // The starting state is true when pages were selected, so every page must keep
                    // it true, and false otherwise, so any one page can set it. For a TIFF with no
                    // pages to check, this is also the final state.
                    options.SetValid(options.HasPageSelection());

                    #region Tiff image format

                    if (data.GetSource() == FileFormat.Tiff || data.GetSource() == FileFormat.Tif)
                    {
                        TiffImage tiff = (TiffImage)image;
                        List<int> pages = options.GetPageNumbers(tiff.Frames.Length);
                        if (pages != null && pages.Count > 0)
                        {
                            options.SetValid(options.HasPageSelection());
                            foreach (int pageNumber in pages)
                            {
                                //With selected pages every page must hold the code, otherwise one page is enough
                                if ((options.HasPageSelection() && options.IsValid) || (!options.HasPageSelection() && !options.IsValid))
                                {
                                    // Pages are 1-based, so page 1 reads frame 0. With pages 1 and
                                    // 3 selected and only page 1 matching, the option ends
                                    // invalid. With no selection over pages 1 to 3 and page 2
                                    // matching, page 3 is skipped and the option stays valid.
                                    TiffFrame currentFrame = tiff.Frames[pageNumber - 1];
                                    tiff.ActiveFrame = currentFrame;
                                    Color[] pixels = tiff.LoadPixels(currentFrame.Bounds);
                                    PngOptions pngOptions = new PngOptions();
                                    pngOptions.Source = new StreamSource(new MemoryStream());
                                    using (PngImage png = (PngImage)Image.Create(pngOptions, currentFrame.Width, currentFrame.Height))
                                    {
                                        png.SavePixels(currentFrame.Bounds, pixels);
                                        using (MemoryStream stream = new MemoryStream())
                                        {
                                            png.Save(stream);
                                            options.SetValid(VerifyStream(options, stream));
                                        }
                                    }
                                }
                                // Progress is raised for every page, including skipped ones.
                                data.RaiseProgress();
                            }
                        }
                    }
                    else
                    {
                        using (MemoryStream stream = new MemoryStream())
                        {
                            image.Save(stream);
                            options.SetValid(VerifyStream(options, stream));
                        }
                    }

                    #endregion
                }
            }
        }
        return data.VerifyOptions.IsValid;
    }

    private bool VerifyStream(ImagesVerifyBarcodeOptions options, Stream stream)
    {
        // An option without Text fails without the stream being read.
        bool valid = !string.IsNullOrEmpty(options.Text);
        if (valid)
        {
            valid = BarcodeHelper.VerifyBarcode(stream, options);
        }
        return valid;
    }
}
