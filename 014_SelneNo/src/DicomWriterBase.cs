/*
 * Base for writers that emit an image's pixels to a stream. The constructor checks that the
 * stream, image and options are non-null and stores them. Subclasses implement WritePixels using
 * the pixel-fetch helpers and the byte writers here. All writes go through BitConverter, so byte
 * order follows the host machine.
 */
using System;
using System.IO;

using SelneNo;
using SelneNo.ImageOptions;

internal abstract class DicomWriterBase
{
    private Stream outputStream;
    private RasterImage image;
    private DicomOptions options;

    public abstract void WritePixels(Rectangle bounds);

    protected DicomWriterBase(Stream stream, RasterImage rasterImage, DicomOptions dicomOptions)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523034128));
        }

        if (rasterImage == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523034117));
        }

        if (dicomOptions == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523034126));
        }

        SetStream(stream);
        SetRasterImage(rasterImage);
        SetDicomOptions(dicomOptions);
    }

    protected Stream GetStream()
    {
        return outputStream;
    }

    private void SetStream(Stream stream)
    {
        outputStream = stream;
    }

    protected RasterImage GetRasterImage()
    {
        return image;
    }

    private void SetRasterImage(RasterImage rasterImage)
    {
        image = rasterImage;
    }

    protected DicomOptions GetDicomOptions()
    {
        return options;
    }

    private void SetDicomOptions(DicomOptions dicomOptions)
    {
        options = dicomOptions;
    }

    protected byte[] GetPixelBytes(Rectangle bounds, PixelDataFormat pixelDataFormat)
    {
        // Bytes come from RasterExportHelper in the requested pixel data format, for the given
        // bounds only.
        return RasterExportHelper.GetRasterBytes(GetRasterImage(), bounds, pixelDataFormat);
    }

    protected int[] GetArgb32Pixels(Rectangle bounds)
    {
        return GetRasterImage().LoadArgb32Pixels(bounds);
    }

    /// <summary>
    /// Writes the tag taken from Registry2.boka, followed by the length as four bytes.
    /// </summary>
    protected void WriteHeader(int length)
    {
        WriteGroupElement(Registry2.boka);
        WriteInt32(length);
    }

    protected void WriteGroupElement(IndexedEntry entry)
    {
        // Only the first two bytes of each value's BitConverter form are written, giving a 4-byte
        // group/element tag.
        GetStream().Write(BitConverter.GetBytes(entry.Major), 0, 2);
        GetStream().Write(BitConverter.GetBytes(entry.Minor), 0, 2);
    }

    protected void WriteInt32(int value)
    {
        GetStream().Write(BitConverter.GetBytes(value), 0, 4);
    }
}
