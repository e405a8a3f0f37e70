/*
 * Checks whether an SelneNo image carries a QR code that matches each ImagesVerifyQRCodeOptions.
 * For a Tiff or Tif source, each selected frame is copied into a temporary PNG, saved to memory
 * and passed to BarcodeHelper. Any other image is saved whole to memory and checked once. Each
 * result is stored on its options through SetValid, and the method returns the IsValid of the
 * whole options collection rather than a value it computes itself. CheckQRCode fails at once when
 * the options carry no text.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class QRCodeVerifier : SingletonBase<QRCodeVerifier>, IVerifier
{
    public QRCodeVerifier() : base()
    {

    }

    /// <summary>
    /// Options of other types keep their validity untouched; if the document is not an SelneNo
    /// image, nothing is checked and the collection's current IsValid is returned.
    /// </summary>
    public bool VerifyImage(VerifyOptionsHolder holder)
    {
        System.Object imageObject = holder.GetDocument();
        SelneNo.Image image = imageObject as SelneNo.Image;

        if (image != null)
        {
            foreach (GalnoRas.Signature.Options.VerifyOptions options in holder.VerifyOptions().GetItems())
            {
                GalnoRas.Signature.Options.ImagesVerifyQRCodeOptions imagesOptions = options as GalnoRas.Signature.Options.ImagesVerifyQRCodeOptions;
                if (imagesOptions != null)
                {
                    // The starting validity equals HasPageSelection, and that starting value
                    // steers which frames the loop below checks.
                    imagesOptions.SetValid(imagesOptions.HasPageSelection());
                    if (holder.GetSource() == FileFormat.Tiff || holder.GetSource() == FileFormat.Tif)
                    {
                        SelneNo.FileFormats.Tiff.TiffImage tiffImage = (SelneNo.FileFormats.Tiff.TiffImage)image;
                        List<int> pageNumbers = imagesOptions.GetPageNumbers(tiffImage.Frames.Length);
                        if (pageNumbers != null && pageNumbers.Count > 0)
                        {
                            imagesOptions.SetValid(imagesOptions.HasPageSelection());
                            foreach (int pageNumber in pageNumbers)
                            {
                                // With a page selection, frames are checked only while every
                                // earlier frame matched; without one, checking continues only
                                // until a frame matches. Example with no selection: valid starts
                                // false, frame 1 fails, frame 2 matches and sets true, and frame 3
                                // is skipped. With pages 1 and 2 selected: valid starts true,
                                // frame 1 fails, and frame 2 is skipped, so the result is false.
                                if (imagesOptions.HasPageSelection() && imagesOptions.IsValid || !imagesOptions.HasPageSelection() && !imagesOptions.IsValid)
                                {
                                    // pageNumber is one-based, so the frame array is indexed with
                                    // pageNumber - 1.
                                    SelneNo.FileFormats.Tiff.TiffFrame tiffFrame = tiffImage.Frames[pageNumber - 1];
                                    tiffImage.ActiveFrame = tiffFrame;
                                    SelneNo.Color[] pixels = tiffImage.LoadPixels(tiffFrame.Bounds);
                                    SelneNo.ImageOptions.PngOptions createOptions = new SelneNo.ImageOptions.PngOptions();
                                    createOptions.Source = new SelneNo.Sources.StreamSource(new MemoryStream());
                                    using (SelneNo.FileFormats.Png.PngImage temp = (SelneNo.FileFormats.Png.PngImage)SelneNo.Image.Create(createOptions, tiffFrame.Width, tiffFrame.Height))
                                    {
                                        // The temporary PNG has the frame's width and height, so
                                        // the frame's bounds fit it exactly.
                                        temp.SavePixels(tiffFrame.Bounds, pixels);
                                        using (MemoryStream tempStream = new MemoryStream())
                                        {
                                            temp.Save(tempStream);
                                            imagesOptions.SetValid(this.CheckQRCode(imagesOptions, tempStream));
                                        }

                                    }

                                }

                                // Progress is raised for every page number, including pages the
                                // condition above skipped.
                                holder.RaiseProgress();
                            }

                        }

                    }
                    else
                    {
                        // The whole image is written to memory and checked once, with no page
                        // handling.
                        using (MemoryStream tempStream = new MemoryStream())
                        {
                            image.Save(tempStream);
                            imagesOptions.SetValid(this.CheckQRCode(imagesOptions, tempStream));
                        }

                    }

                }

            }

        }

        return holder.VerifyOptions().IsValid;
    }

    private bool CheckQRCode(GalnoRas.Signature.Options.ImagesVerifyQRCodeOptions imagesOptions, Stream stream)
    {
        // A null or empty Text counts as no match, and no decoding is attempted.
        bool matched = !string.IsNullOrEmpty(imagesOptions.Text);
        if (matched)
        {
            matched = BarcodeHelper.VerifyQRCode(stream, imagesOptions);
        }

        return matched;
    }

}
