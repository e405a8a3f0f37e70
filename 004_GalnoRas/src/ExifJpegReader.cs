/*
 * Reads and rewrites the EXIF block of a JPEG held in the base reader's stream, which is set up as
 * big-endian with UTF-8 text. Every public operation first rewinds the stream to position 0 and
 * loads a fresh image. As a result, calls do not depend on where earlier reads left the stream,
 * and no image is kept between calls. HasExif and Exif only read, and ExifBytes encodes the
 * embedded thumbnail. SetExif and Clear both go through UpdateExif, which replaces the EXIF data
 * and saves the image.
 */
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.Exif;
using SelneNo.FileFormats.Jpeg;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Exif;

internal sealed class ExifJpegReader : ByteOrderedReader, IExifHolder
{
    private readonly ExifPackageConverter converter;

    public ExifJpegReader(Stream stream) : base(stream, Encoding.UTF8, ByteOrder.BigEndian)
    {
        converter = new ExifPackageConverter();
    }

    public bool HasExif()
    {
        ActiveStream().Seek(0L, SeekOrigin.Begin);
        using (ImageLoader2 loader = new ImageLoader2(ActiveStream()))
        {
            return ((JpegImage)loader.GetImage()).ExifData != null;
        }
    }

    public ExifPackage Exif()
    {
        ActiveStream().Seek(0L, SeekOrigin.Begin);
        using (ImageLoader2 loader = new ImageLoader2(ActiveStream()))
        {
            JpegImage image = (JpegImage)loader.GetImage();
            return converter.ToPackage(image.ExifData);
        }
    }

    /// <summary>
    /// Returns null when the image has no EXIF or the EXIF has no thumbnail; otherwise the bytes
    /// are the saved thumbnail image, not the raw EXIF block.
    /// </summary>
    public byte[] ExifBytes()
    {
        ActiveStream().Seek(0L, SeekOrigin.Begin);
        using (ImageLoader2 loader = new ImageLoader2(ActiveStream()))
        {
            JpegExifData exifData = ((JpegImage)loader.GetImage()).ExifData;
            if (exifData == null)
            {
                return null;
            }

            RasterImage thumbnail = exifData.Thumbnail;
            if (thumbnail == null)
            {
                return null;
            }

            using (MemoryStream output = new MemoryStream())
            {
                thumbnail.Save(output);
                return output.ToArray();
            }
        }
    }

    public void SetExif(ExifPackage exif)
    {
        // Null is rejected here because UpdateExif reads a null package as a request to remove the
        // EXIF data.
        Guard.ThrowIfNull(exif, "exif");
        UpdateExif(exif);
    }

    public void Clear()
    {
        UpdateExif(null);
    }

    private void UpdateExif(ExifPackage exif)
    {
        ActiveStream().Seek(0L, SeekOrigin.Begin);
        using (ImageLoader2 loader = new ImageLoader2(ActiveStream()))
        {
            JpegImage image = (JpegImage)loader.GetImage();
            JpegExifData exifData;
            if (exif != null)
            {
                exifData = new JpegExifData();
                converter.ApplyToExif(exif, exifData);
            }
            else
            {
                exifData = null;
                // Clearing an image that already has no EXIF returns before Save, so the file is
                // not rewritten for nothing.
                if (image.ExifData == null)
                {
                    return;
                }
            }

            image.ExifData = exifData;
            image.Save();
        }
    }
}
