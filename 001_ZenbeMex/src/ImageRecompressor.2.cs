/*
 * Re-encodes image bytes into a format that the subclass accepts as compressed. Subclasses choose
 * the accepted formats by overriding IsFormatCompressed, which accepts none in this base class.
 * Recompress returns the bytes unchanged when their detected format is accepted. Otherwise it
 * decodes them and passes the bitmap to RecompressStreamAs, which keeps the original format,
 * writes WMF for an EMF source, or falls back to JPEG and logs a warning. The crop and resize
 * helpers catch any exception, log its message and return the input bytes.
 */
using System;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Saving;

internal abstract class ImageRecompressor
{
    private readonly ILogSink log;
    private readonly LogCategory category;

    private readonly int jpegQuality = 95;

    protected ImageRecompressor(int jpegQuality, ILogSink log, LogCategory category)
    {
        this.jpegQuality = jpegQuality;
        this.log = log;
        this.category = category;
    }

    internal byte[] Recompress(byte[] imageByte)
    {
        if (IsAlreadyCompressed(imageByte))
        {
            return imageByte;
        }

        // If decoding or re-encoding throws, the bytes from ImageCodecHelper.LoadProfileBytes are
        // recompressed instead, so the caller gets that result rather than an exception.
        try
        {
            using (Bitmap2 image = new Bitmap2(imageByte))
            {
                return RecompressStream(image);
            }
        } catch
        {
            return Recompress(ImageCodecHelper.LoadProfileBytes());
        }
    }

    internal byte[] RecompressStream(Bitmap2 image)
    {
        return RecompressStreamAs(image, image.GetRawFormat());
    }

    internal byte[] RecompressStreamAs(Bitmap2 image, ImageFormat3 imageFormat)
    {
        System.IO.MemoryStream imageStream = new System.IO.MemoryStream();

        // Branches are tried in order. The source format is kept if it is accepted. An EMF source
        // is written as WMF when WMF is accepted. Anything else becomes JPEG at jpegQuality, with
        // a warning that uses a dedicated message for TIFF and a fixed label when the format is
        // None.
        if (IsFormatCompressed(imageFormat))
        {
            image.Save(imageStream, imageFormat);
        } else if (imageFormat == ImageFormat3.Emf && IsFormatCompressed(ImageFormat3.Wmf))
        {
            image.Save(imageStream, ImageFormat3.Wmf);
            Warn(StringTable2.Lookup(-2076937229));
        } else
        {
            image.SaveJpeg(imageStream, jpegQuality);

            if (imageFormat == ImageFormat3.Tiff)
            {
                Warn(StringTable2.Lookup(-2076937672));
            } else
            {
                string imageFormatText = imageFormat == ImageFormat3.None ? StringTable2.Lookup(-2076937634) : ControlKindTable.GetAlternateName(imageFormat).ToUpperInvariant();
                Warn(imageFormatText + StringTable2.Lookup(-2076937656));
            }
        }

        return StreamUtil.ReadAllBytes(imageStream);
    }

    internal byte[] RecompressWithFilter(byte[] imageByte, CropRectangle opts)
    {
        try
        {
            // Cropping happens only when options exist and HasPositive is true; otherwise the
            // input bytes come back untouched.
            if (opts != null && opts.HasPositive())
            {
                using (Bitmap2 image = opts.CropImage(imageByte))
                {
                    imageByte = RecompressStream(image);
                }
            }
        } catch (Exception ex)
        {
            Warn(StringTable2.Lookup(-2076937577) + ex.Message);
        }

        return imageByte;
    }

    internal byte[] ResizeAndRecompress(byte[] imageByte, CropRectangle opts, Size size, int resolution)
    {
        try
        {
            ImageInfo2 imageInfo = ImageCodecHelper.LoadFromBytes(imageByte);

            Rectangle zoomedImage = new Rectangle(Point.Empty, imageInfo.GetSize());

            if (opts != null)
            {
                zoomedImage = opts.CropInteger(new Rectangle(Point.Empty, imageInfo.GetSize()));
            }

            // The bitmap is rebuilt only when the crop rectangle is offset from the origin or its
            // size differs from the requested size. For example, a 100x80 image with no crop
            // options and a requested size of 100x80 is returned as is.
            if (!zoomedImage.Location.IsEmpty || size != zoomedImage.Size)
            {
                using (Bitmap2 image = new Bitmap2(imageByte))
                {
                    // A resolution of zero keeps the source bitmap's own resolution on each axis;
                    // any other value is used for both axes.
                    float horizontalResolution = resolution != 0 ? resolution : image.GetHorizontalResolution();
                    float verticalResolution = resolution != 0 ? resolution : image.GetVerticalResolution();
                    using (Bitmap2 destImage = image.CropAndResize(zoomedImage, size, horizontalResolution, verticalResolution))
                    {
                        imageByte = RecompressStreamAs(destImage, image.GetRawFormat());
                    }
                }
            }
        } catch (Exception ex)
        {
            // A problem occurred while attempting to zoom image
            Warn(StringTable2.Lookup(-2076937545) + ex.Message);
        }

        return imageByte;
    }

    internal virtual bool IsAlreadyCompressed(byte[] imageByte)
    {
        ImageFormat3 imageFormat = ImageCodecHelper.DetectFormat(imageByte);
        return IsFormatCompressed(imageFormat);
    }

    /// <summary>
    /// Returning false here sends every image that does not come from an override down the JPEG
    /// branch of RecompressStreamAs.
    /// </summary>
    internal virtual bool IsFormatCompressed(ImageFormat3 imageFormat)
    {
        return false;
    }

    private void Warn(string str)
    {
        log.Emit(LogLevel.Warning, category, str);
    }
}
