/*
 * Turns raw image bytes into bytes in a format the output accepts, and crops or resamples them on
 * request. SupportsFormat decides which formats are accepted. The base class answers false for
 * every kind, so a subclass must override it before any image can pass through unchanged. Optimize
 * and ApplyFilter reach WriteImage through SaveToBytes, and ResizeImage calls WriteImage directly.
 * Format fallbacks and crop or resize failures are logged as warnings through the sink and code
 * given to the constructor instead of being thrown.
 */
using System;
using System.Drawing;
using System.IO;

/// <summary>
/// Base class for converting, cropping and resizing images into formats supported by the output.
/// </summary>
internal abstract class ImageOptimizer
{
    private readonly IWarningSink mWarningSink;
    private readonly DiagnosticCode mWarningCode;
    private readonly int mJpegQuality = 95;

    /// <summary>
    /// jpegQuality is used only when WriteImage falls back to JPEG, and it replaces the field's
    /// initial 95.
    /// </summary>
    protected ImageOptimizer(int jpegQuality, IWarningSink warningSink, DiagnosticCode warningCode)
    {
        mJpegQuality = jpegQuality;
        mWarningSink = warningSink;
        mWarningCode = warningCode;
    }

    /// <summary>
    /// Returns the image converted to a supported format, or the image itself if it is already supported.
    /// </summary>
    internal byte[] Optimize(byte[] imageBytes)
    {
        // If the detected kind is supported, the same array is returned without being decoded.
        if (IsAlreadyCompressed(imageBytes))
            return imageBytes;

        try
        {
            using (Bitmap2 bitmap = new Bitmap2(imageBytes))
                return SaveToBytes(bitmap);
        }
        catch
        {
            // If decoding or re-encoding fails, the method retries with the image data from
            // ByteTransform.GetImageData() instead of the input.
            return Optimize(ByteTransform.GetImageData());
        }
    }

    internal byte[] SaveToBytes(Bitmap2 bitmap)
    {
        return WriteImage(bitmap, bitmap.GetKind());
    }

    internal byte[] WriteImage(Bitmap2 bitmap, BlockKind3 kind)
    {
        MemoryStream stream = new MemoryStream();
        // Fallback order: the source kind if it is supported, then PNG for WebP input if PNG is
        // supported, then JPEG at mJpegQuality for everything else.
        if (SupportsFormat(kind))
        {
            bitmap.Save(stream, kind);
        }
        else if (kind == BlockKind3.WebP && SupportsFormat(BlockKind3.Png))
        {
            bitmap.Save(stream, BlockKind3.Png);
            Warn(StringTable.GetString(1247106605));
        }
        else
        {
            bitmap.Save(stream, mJpegQuality);
            if (kind == BlockKind3.Jpeg)
            {
                Warn(StringTable.GetString(1247106538));
            }
            else
            {
                // The warning names the source format: None has its own text, and other kinds use
                // their upper-cased format name followed by a shared suffix.
                string formatName = kind == BlockKind3.None
                    ? StringTable.GetString(1247106504)
                    : StyleRegistry.GetFormatName(kind).ToUpperInvariant();
                Warn(formatName + StringTable.GetString(1247106490));
            }
        }
        return StreamHelper2.ReadAllBytes(stream);
    }

    /// <summary>
    /// Crops the image by the provided margins.
    /// </summary>
    internal byte[] ApplyFilter(byte[] imageBytes, CropMargins crop)
    {
        try
        {
            // Null margins, or margins with no positive value, leave the bytes untouched.
            if (crop != null && crop.HasPositive())
            {
                using (Bitmap2 bitmap = crop.CropImage(imageBytes))
                {
                    imageBytes = SaveToBytes(bitmap);
                }
            }
        }
        catch (Exception e)
        {
            // On failure the warning carries the exception message and the input bytes are
            // returned unchanged.
            Warn(StringTable.GetString(1247106433) + e.Message);
        }
        return imageBytes;
    }

    /// <summary>
    /// Crops the image and resizes it to the provided size.
    /// </summary>
    internal byte[] ResizeImage(byte[] imageBytes, CropMargins crop, Size size, int resolution)
    {
        try
        {
            ImageData3 imageData = ByteTransform.GetImageData(imageBytes);
            // The crop rectangle starts as the whole image, so without margins only the size
            // comparison can trigger resampling.
            Rectangle cropRect = new Rectangle(Point.Empty, imageData.GetSize());
            if (crop != null)
                cropRect = crop.CropRect(new Rectangle(Point.Empty, imageData.GetSize()));

            // Resampling is skipped only when the crop keeps the origin and the target size equals
            // the cropped size. For example, a 100x80 image with no margins and a size of 100x80
            // is returned as is.
            if (!cropRect.Location.IsEmpty || size != cropRect.Size)
            {
                using (Bitmap2 source = new Bitmap2(imageBytes))
                {
                    // A resolution of 0 keeps the source's own horizontal and vertical resolution.
                    float horizontalResolution = resolution != 0 ? resolution : source.GetHorizontalResolution();
                    float verticalResolution = resolution != 0 ? resolution : source.GetVerticalResolution();
                    using (Bitmap2 resized = source.Resample(cropRect, size, horizontalResolution, verticalResolution))
                    {
                        // The source's kind, not the resampled bitmap's, picks the output format.
                        imageBytes = WriteImage(resized, source.GetKind());
                    }
                }
            }
        }
        catch (Exception e)
        {
            Warn(string.Concat(StringTable.GetString(1247106401), e.Message));
        }
        return imageBytes;
    }

    internal virtual bool IsAlreadyCompressed(byte[] imageBytes)
    {
        BlockKind3 kind = ByteTransform.GetImageKind(imageBytes);
        return SupportsFormat(kind);
    }

    /// <summary>
    /// Subclasses override this to declare the formats they accept.
    /// </summary>
    internal virtual bool SupportsFormat(BlockKind3 kind)
    {
        return false;
    }

    private void Warn(string message)
    {
        mWarningSink.Log(LogLevel.Warning, mWarningCode, message);
    }
}
