/*
 * Draws a signature image onto a loaded image and records it as a signature in the sign options.
 * When the angle needs rotation, SignImage first rotates the signature with System.Drawing and
 * re-encodes it as PNG. It then loads the signature, lets the options' renderer normalize the
 * target and compute a placement, and resizes the signature to fit. For CDR and CMX it composes
 * the signature into each selected TIFF frame; otherwise it draws it once on the image. Each
 * drawing is followed by a metadata entry and a log call on the handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using AL = SelneNo;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using AI = SelneNo;
using System.Linq;

internal static class SignatureImageHelper
{
    internal static AL.RotateFlipType GetRotateFlip(int angle)
    {
        // Angles round up to the next quarter turn: 45 gives 90, 200 gives 270, and 0 or 300 give
        // none; because C# % keeps the sign, a negative angle such as -90 also gives none.
        var mod360 = angle % 360;
        var rotateFlip = AL.RotateFlipType.RotateNoneFlipNone;
        if (mod360 > 0 && mod360 <= 90)
            rotateFlip = AL.RotateFlipType.Rotate90FlipNone;
        else if (mod360 > 90 && mod360 <= 180)
            rotateFlip = AL.RotateFlipType.Rotate180FlipNone;
        else if (mod360 > 180 && mod360 <= 270)
            rotateFlip = AL.RotateFlipType.Rotate270FlipNone;
        return rotateFlip;
    }

    internal static System.Drawing.RotateFlipType GetRotateFlipGdi(int angle)
    {
        // Same mapping as GetRotateFlip, but returning the System.Drawing enum.
        var mod360 = angle % 360;
        var rotateFlip = System.Drawing.RotateFlipType.RotateNoneFlipNone;
        if (mod360 > 0 && mod360 <= 90)
            rotateFlip = System.Drawing.RotateFlipType.Rotate90FlipNone;
        else if (mod360 > 90 && mod360 <= 180)
            rotateFlip = System.Drawing.RotateFlipType.Rotate180FlipNone;
        else if (mod360 > 180 && mod360 <= 270)
            rotateFlip = System.Drawing.RotateFlipType.Rotate270FlipNone;
        return rotateFlip;
    }

    internal static void SignImage(AL.Image image, Stream signatureStream, int angle, SignOptions so, ImageSignature3 signatureHandler)
    {
        if (ImagingInterop.HasRotation(angle))
        {
            using (var bitmap = System.Drawing.Image.FromStream(signatureStream))
            {
                using (var rotated = TransparentSignatureRenderer.RotateImage(bitmap, angle))
                {
                    // The stream is passed by ref so the helper can swap in a new one; the rotated
                    // PNG is saved into it and rewound, when seekable, for the loader below.
                    StreamHelper.ResetToMemory(ref signatureStream);
                    rotated.Save(signatureStream, System.Drawing.Imaging.ImageFormat.Png);
                    StreamHelper.RewindIfSeekable(signatureStream);
                }
            }
        }
        using (AL.Image img = ImageLoader4.LoadImage(signatureStream))
        {
            so.GetOrCreateRenderer().Normalize(image);
            var rectangle = so.GetOrCreateRenderer().GetCoordinates(img.Width, img.Height);
            // The signature is resized only when the renderer's rectangle differs in size; the
            // rectangle's X and Y later set the drawing position.
            if (rectangle.Width != img.Width || rectangle.Height != img.Height)
                img.Resize(rectangle.Width, rectangle.Height, AL.ResizeType.HighQualityResample);

            // SaveSignatureToMetadata measures this encoded copy and passes it to the barcode
            // options, so those see the resized signature.
            var saveStream = new MemoryStream();
            img.Save(saveStream);

            var documentFormat = signatureHandler.GetDocumentFormat();
            if (DocumentFormat2.Cdr == documentFormat || DocumentFormat2.Cmx == documentFormat)
            {
                var tiffImage = (AI.FileFormats.Tiff.TiffImage)image;
                var frameIndex = 0;
                // Frame numbers are 1-based: frameIndex is incremented before the page check, so
                // the first frame counts as page 1.
                var pages = GetPageNumbers(so, tiffImage.Frames.Length);
                foreach (var tiffFrame in tiffImage.Frames)
                {
                    frameIndex++;
                    if (pages.Contains(frameIndex))
                    {
                        tiffImage.ActiveFrame = tiffFrame;
                        // Each selected frame's pixels go into a fresh PNG of the same size; the
                        // signature is drawn there, and the composed pixels are written back into
                        // the frame.
                        var fixels = ((AI.RasterImage)tiffImage).LoadPixels(tiffFrame.Bounds);
                        using (var newimage = new MemoryStream())
                        using (var pngImage = (AI.FileFormats.Png.PngImage)ImageLoader4.LoadImage(
                            new AI.ImageOptions.PngOptions
                            {
                                Source = new AI.Sources.StreamSource(newimage)
                            },
                            tiffFrame.Width,
                            tiffFrame.Height))
                        {
                            ((AI.RasterImage)pngImage).SavePixels(tiffFrame.Bounds, fixels);
                            var pngGraphics = new AL.Graphics(pngImage);
                            // draw image and save pixels into tiff frame
                            pngGraphics.DrawImage(img, new AL.Point(rectangle.X, rectangle.Y));
                            ((AI.RasterImage)tiffFrame).SavePixels(tiffFrame.Bounds, ((AI.RasterImage)pngImage).LoadPixels(pngImage.Bounds));
                            SaveSignatureToMetadata(rectangle, so, frameIndex, saveStream);
                            signatureHandler.LogSignatureAdded(so, frameIndex);
                        }
                    }
                }
                // Returning here keeps the single-image drawing below from also running on the
                // TIFF.
                return;
            }
            var graphics = new AL.Graphics(image);
            graphics.DrawImage(img, new AL.Point(rectangle.X, rectangle.Y));
            // The single image is recorded as page 1, while the log call below receives index 0.
            SaveSignatureToMetadata(rectangle, so, 1, saveStream);
            signatureHandler.LogSignatureAdded(so, 0);
        }
    }

    private static void SaveSignatureToMetadata(System.Drawing.Rectangle rectangle, SignOptions so, int frameIndex, Stream signatureImageStream)
    {
        var signature = so.AddSignature(Array.Empty<object>());
        // If AddSignature returns null, nothing is set, and the cast below also yields null, so
        // SetSize is skipped.
        if (null != signature)
        {
            signature.SetPageNumber(frameIndex);
            signature.ApplyBounds(rectangle);
            SignatureImage.ApplyBarcodeOptions(so, signature, signatureImageStream);
        }

        var signatureImage = signature as ImageSignature;
        // The size is the byte count of the encoded signature, or 0 when no stream is given.
        signatureImage?.SetSize((int)(signatureImageStream?.Length ?? 0));
    }

    internal static List<int> GetPageNumbers(SignOptions signOptions, int framesCount)
    {
        // With no options, only page 1 is selected.
        return signOptions is null ? new List<int> { 1 } : signOptions.GetPageNumbers(framesCount);
    }
}
