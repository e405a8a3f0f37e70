/*
 * Renders a barcode or QR-code signature to an image stream. CreateSignedStream takes the image
 * state from the options and exports the code in the format chosen by the preview settings. For
 * raster output it can redraw the code with a border sized from the scale and resolution, and it
 * can overlay a centred logo from the filter. Each redraw replaces the stream with a newly encoded
 * one, and the code generator is reset before the stream is returned. The two format helpers must
 * agree, since one picks the export format and the other picks the re-encoding format.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Aspose.BarCode.Generation;
using GalnoRas.Signature.Options;

internal sealed class PreviewSignatureRenderer : TransparentSignatureRenderer
{
    public override Stream CreateSignedStream(SignOptions options)
    {
        var digitalSignOptions = options as TextSignOptions;
        // Text options get their renderer's rotation set to 0, 0 before any image state is read.
        if (digitalSignOptions != null) digitalSignOptions.GetOrCreateRenderer().Rotate(0, 0);

        var stream = new MemoryStream();
        var signatureImage = GetSignatureImage(options);
        // Options other than barcode or QR code give no image state, so the caller gets an empty,
        // open stream.
        if (signatureImage == null) return stream;

        var codeGenerator = signatureImage.Palette;
        codeGenerator.Export(stream, GetBarCodeImageFormat(options));

        // SVG output skips both GDI+ passes below, so the exported SVG is returned unchanged.
        var isSvg = GetBarCodeImageFormat(options) == BarCodeImageFormat.Svg;

        if (!isSvg && signatureImage.Enabled && signatureImage.Scale > 0.0d)
        {
            using (var originalImage = Image.FromStream(stream))
            {
                // Each factor is the generator resolution divided by the exported image's
                // resolution, or 1 when they are equal; for example, 300 over 96 gives 3.125.
                var horizontalFactor = codeGenerator.Parameters.Resolution.Equals(originalImage.HorizontalResolution) ? 1f : codeGenerator.Parameters.Resolution / originalImage.HorizontalResolution;
                var verticalFactor = codeGenerator.Parameters.Resolution.Equals(originalImage.VerticalResolution) ? 1f : codeGenerator.Parameters.Resolution / originalImage.VerticalResolution;

                // The same border width is used on all four sides and comes from the horizontal
                // factor only; with Scale 4 and factor 3.125 it is (int)12.5 = 12, so a code 100
                // pixels wide is drawn 312 wide inside a bitmap 336 wide.
                var borderWidth = (int)(signatureImage.Scale * horizontalFactor);
                // The code is drawn at this scaled size inside the border.
                var scaledWidth = (int)(originalImage.Width * horizontalFactor);
                var scaledHeight = (int)(originalImage.Height * verticalFactor);
                using (var newImage = new Bitmap(scaledWidth + borderWidth * 2, scaledHeight + borderWidth * 2))
                {
                    using (var gr = Graphics.FromImage(newImage))
                    {
                        gr.Clear(DrawingCopyExtensions.CopyColor(codeGenerator.Parameters.BackColor));
                        gr.DrawImage(originalImage, borderWidth, borderWidth, scaledWidth, scaledHeight);
                        gr.Save();
                    }

                    stream.Dispose();
                    // The new stream holds only the bordered bitmap, encoded with the matching
                    // System.Drawing format.
                    stream = new MemoryStream();

                    ImageFormat imageFormat = GetImageFormat(options);
                    newImage.Save(stream, imageFormat);
                }
            }
        }

        // The logo pass works on whatever the stream now holds, whether bordered or not.
        if (!isSvg && signatureImage.Filter != null && signatureImage.Filter.HasSource())
        {
            var imageStream = signatureImage.Filter.GetSignedStream(options);
            if (imageStream != null && stream != null)
            {
                using (var originalImage = Image.FromStream(stream))
                {
                    using (var displayImage = Image.FromStream(imageStream))
                    using (var graph = Graphics.FromImage(originalImage))
                    {
                        // The logo is a centred square whose side is 12% of the longer image side.
                        // For a 200 by 100 image that is 24, placed at 88, 38, with a background
                        // patch 3 pixels larger on each side at 85, 35, size 30 by 30.
                        var maxOrigSide = Math.Max(originalImage.Width * 0.12, originalImage.Height * 0.12);
                        var logoBorder = new Rectangle((int)((originalImage.Width - maxOrigSide) / 2), (int)((originalImage.Height - maxOrigSide) / 2), (int)maxOrigSide, (int)maxOrigSide);
                        var logoDest = new Rectangle(logoBorder.X - 3, logoBorder.Y - 3, logoBorder.Width + 6, logoBorder.Height + 6);

                        using (var whiteBrush = new SolidBrush(DrawingCopyExtensions.CopyColor(codeGenerator.Parameters.BackColor)))
                        {
                            graph.FillRectangle(whiteBrush, logoDest);
                        }
                        graph.DrawImage(displayImage, logoBorder);
                        graph.Save();
                    }

                    stream.Dispose();
                    stream = new MemoryStream();
                    ImageFormat imageFormat = GetImageFormat(options);
                    originalImage.Save(stream, imageFormat);
                }
            }
        }

        // Reset runs after the last use of the generator's parameters on every path that exported
        // an image.
        codeGenerator.Reset();

        return stream;
    }

    /// <summary>
    /// Returns image state of barcode or QR-code options, or null for other options
    /// </summary>
    private static ImageState GetSignatureImage(SignOptions options)
    {
        ImageState signatureImage = null;

        var barcodeOptions = options as BarcodeSignOptions;
        if (barcodeOptions != null)
        {
            signatureImage = barcodeOptions.BuildGenerationOptions();
        }
        else
        {
            var qrCodeOptions = options as QrCodeSignOptions;
            if (qrCodeOptions != null)
            {
                signatureImage = qrCodeOptions.BuildImageOptions();
            }
        }
        return signatureImage;
    }

    private static BarCodeImageFormat GetBarCodeImageFormat(SignOptions options)
    {
        // Non-preview options and unlisted preview formats fall back to PNG.
        var barCodeImageFormat = BarCodeImageFormat.Png;
        if (options.IsPreview())
        {
            switch (options.GetPreviewFormat())
            {
                case PreviewSignatureOptions.PreviewFormats.JPEG:
                    barCodeImageFormat = BarCodeImageFormat.Jpeg;
                    break;
                case PreviewSignatureOptions.PreviewFormats.BMP:
                    barCodeImageFormat = BarCodeImageFormat.Bmp;
                    break;
                case PreviewSignatureOptions.PreviewFormats.GIF:
                    barCodeImageFormat = BarCodeImageFormat.Gif;
                    break;
                case PreviewSignatureOptions.PreviewFormats.SVG:
                    barCodeImageFormat = BarCodeImageFormat.Svg;
                    break;
            }
        }
        return barCodeImageFormat;
    }

    private static ImageFormat GetImageFormat(SignOptions options)
    {
        // There is no SVG case here, so SVG would map to PNG, but this method is only called on
        // non-SVG paths.
        var imageFormat = ImageFormat.Png;
        if (options.IsPreview())
        {
            switch (options.GetPreviewFormat())
            {
                case PreviewSignatureOptions.PreviewFormats.JPEG:
                    imageFormat = ImageFormat.Jpeg;
                    break;
                case PreviewSignatureOptions.PreviewFormats.BMP:
                    imageFormat = ImageFormat.Bmp;
                    break;
                case PreviewSignatureOptions.PreviewFormats.GIF:
                    imageFormat = ImageFormat.Gif;
                    break;
            }
        }
        return imageFormat;
    }
}
