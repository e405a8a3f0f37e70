/*
 * Draws a second image, such as a rendered barcode, onto an SelneNo image at a position computed
 * by PlacementLayout. DrawSignatureImage loads the insert from a stream, rounds its rotation up to
 * a quarter turn with ToRotateFlipType, resizes it to the computed rectangle and then paints it.
 * For a Tiff or Tif source it paints only the frames that GetPageIndexes selects, copying each
 * frame through a temporary 24-bit bitmap and back. For any other format it draws straight onto
 * the image once. GetPageIndexes asks whichever of five image option types the options belong to
 * for their page numbers, and otherwise returns page 1.
 */
using System.Collections.Generic;
using System.IO;

internal static class ImageStamper
{
    /// <summary>
    /// The angle is reduced modulo 360 and rounded up to the next multiple of 90: 45 gives
    /// Rotate90, 135 gives Rotate180, 200 gives Rotate270. 0, 360, anything above 270 such as 300,
    /// and negative remainders such as -90 match no band and give no rotation.
    /// </summary>
    internal static SelneNo.RotateFlipType ToRotateFlipType(int rotationAngle)
    {
        int angle = rotationAngle % 360;
        SelneNo.RotateFlipType flip = SelneNo.RotateFlipType.RotateNoneFlipNone;
        if (angle > 0 && angle <= 90)
        {
            flip = SelneNo.RotateFlipType.Rotate90FlipNone;
        }
        else if (angle > 90 && angle <= 180)
        {
            flip = SelneNo.RotateFlipType.Rotate180FlipNone;
        }
        else if (angle > 180 && angle <= 270)
        {
            flip = SelneNo.RotateFlipType.Rotate270FlipNone;
        }
        return flip;
    }

    internal static void DrawSignatureImage(SelneNo.Image sourceImage, System.IO.Stream insertStream, int angle, GalnoRas.Signature.Options.SignOptions options, FileFormat saveFormat)
    {
        // Only the insert image is disposed here; the caller keeps ownership of insertStream and
        // sourceImage.
        using (SelneNo.Image insertImage = SelneNo.Image.Load(insertStream))
        {
            if (DrawingHelpers.HasRotation(angle))
            {
                SelneNo.RotateFlipType flip = ToRotateFlipType(angle);
                insertImage.RotateFlip(flip);
            }

            // The layout is built from the insert's size after rotation, so a 90 or 270 degree
            // turn swaps the width and height passed to PlacementLayout.
            PlacementLayout location = new PlacementLayout(options, insertImage.Width, insertImage.Height);
            System.Drawing.SizeF sourceSize = new System.Drawing.SizeF(sourceImage.Width, sourceImage.Height);
            System.Drawing.Rectangle locationSize = location.ComputeRectangle(sourceSize);
            // Resampling happens only when the computed rectangle differs from the insert's pixel
            // size, so an exact fit is drawn unchanged.
            if (locationSize.Width != insertImage.Width || locationSize.Height != insertImage.Height)
            {
                insertImage.Resize(locationSize.Width, locationSize.Height, SelneNo.ResizeType.HighQualityResample);
            }

            if (saveFormat == FileFormat.Tiff || saveFormat == FileFormat.Tif)
            {
                // A Tiff or Tif format requires sourceImage to be a TiffImage; any other image
                // type makes this cast throw InvalidCastException.
                SelneNo.FileFormats.Tiff.TiffImage tiffImage = (SelneNo.FileFormats.Tiff.TiffImage)sourceImage;
                // index is zero-based and page numbers are one-based, hence the index + 1 test:
                // the first frame is page 1.
                int index = 0;
                List<int> pageNumbers = GetPageIndexes(options, tiffImage.Frames.Length);
                foreach (SelneNo.FileFormats.Tiff.TiffFrame tiffFrame in tiffImage.Frames)
                {
                    if (pageNumbers.Contains(index + 1))
                    {
                        tiffImage.ActiveFrame = tiffFrame;
                        // The frame's pixels are copied into a temporary 24-bit bitmap of the same
                        // size, the insert is drawn there at the computed point, and the result is
                        // written back into the frame's bounds.
                        SelneNo.Color[] pixels = tiffImage.LoadPixels(tiffFrame.Bounds);
                        SelneNo.ImageOptions.BmpOptions createOptions = new SelneNo.ImageOptions.BmpOptions();
                        createOptions.Source = new SelneNo.Sources.StreamSource(new MemoryStream());
                        createOptions.BitsPerPixel = 24;
                        using (SelneNo.FileFormats.Bmp.BmpImage temp = (SelneNo.FileFormats.Bmp.BmpImage)SelneNo.Image.Create(createOptions, tiffFrame.Width, tiffFrame.Height))
                        {
                            temp.SavePixels(tiffFrame.Bounds, pixels);
                            SelneNo.Graphics graphics = new SelneNo.Graphics(temp);
                            graphics.DrawImage(insertImage, new SelneNo.Point(locationSize.X, locationSize.Y));
                            tiffFrame.SavePixels(tiffFrame.Bounds, temp.LoadPixels(temp.Bounds));
                        }

                    }

                    // index advances for every frame, painted or not, so it stays in step with
                    // frame order.
                    index++;
                }

            }
            else
            {
                // Non-Tiff images are drawn on directly at the rectangle's top-left corner, with
                // no page selection.
                SelneNo.Graphics graphics = new SelneNo.Graphics(sourceImage);
                graphics.DrawImage(insertImage, new SelneNo.Point(locationSize.X, locationSize.Y));
            }

        }

    }

    /// <summary>
    /// Starts from page 1 for options that are none of the five types. Each successful cast
    /// replaces the list, and the checks run in sequence, so if several casts matched, the last one
    /// would win.
    /// </summary>
    internal static List<int> GetPageIndexes(GalnoRas.Signature.Options.SignOptions options, int pagesCount)
    {
        List<int> pageNumbers = new List<int>() { 1 };
        GalnoRas.Signature.Options.ImagesBarcodeSignOptions barcode = options as GalnoRas.Signature.Options.ImagesBarcodeSignOptions;
        GalnoRas.Signature.Options.ImagesSignImageOptions image = options as GalnoRas.Signature.Options.ImagesSignImageOptions;
        GalnoRas.Signature.Options.ImagesQRCodeSignOptions qrCode = options as GalnoRas.Signature.Options.ImagesQRCodeSignOptions;
        GalnoRas.Signature.Options.ImagesStampSignOptions stamp = options as GalnoRas.Signature.Options.ImagesStampSignOptions;
        GalnoRas.Signature.Options.ImagesSignTextOptions text = options as GalnoRas.Signature.Options.ImagesSignTextOptions;
        if (barcode != null)
        {
            pageNumbers = barcode.GetPageNumbers(pagesCount);
        }

        if (image != null)
        {
            pageNumbers = image.GetPageNumbers(pagesCount);
        }

        if (qrCode != null)
        {
            pageNumbers = qrCode.GetPageNumbers(pagesCount);
        }

        if (stamp != null)
        {
            pageNumbers = stamp.GetPageNumbers(pagesCount);
        }

        if (text != null)
        {
            pageNumbers = text.GetPageNumbers(pagesCount);
        }

        return pageNumbers;
    }
}
