/*
 * Gives one interface over the metadata of a JPEG or TIFF image. The constructor stores the format
 * and casts the image to the matching type. Each accessor then branches on that stored format to
 * read or write EXIF, XMP, the XMP update flag and the comment.
 */
using SelneNo;
using SelneNo.Exif;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Tiff;
using SelneNo.Xmp;

internal sealed class ImageMetadataAccessor
{
    private readonly FileFormat fmt;
    private readonly JpegImage jpeg;
    private readonly TiffImage tiff;

    /// <summary>
    /// Only JPEG and TIFF set a field. For any other format both fields stay null.
    /// </summary>
    public ImageMetadataAccessor(Image image)
    {
        this.fmt = image.FileFormat;
        switch (fmt)
        {
            case FileFormat.Jpeg: this.jpeg = image as JpegImage; break;
            case FileFormat.Tiff: this.tiff = image as TiffImage; break;
        }
    }

    public ExifData GetExifData()
    {
        // Any format other than JPEG takes the TIFF branch, so the TIFF field is the one read.
        return fmt == FileFormat.Jpeg ? jpeg.ExifData : tiff.ExifData;
    }

    public XmpPacketWrapper GetXmpPacket()
    {
        return fmt == FileFormat.Jpeg ? jpeg.XmpData : tiff.XmpData;
    }

    public bool GetUpdateXmpData()
    {
        return fmt == FileFormat.Jpeg ? jpeg.UpdateXmpData : tiff.UpdateXmpData;
    }

    public void SetUpdateXmpData(bool value)
    {
        if (fmt == FileFormat.Jpeg)
            jpeg.UpdateXmpData = value;
        else
            tiff.UpdateXmpData = value;
    }

    public string GetComment()
    {
        // The comment exists only for JPEG. TIFF images report an empty string, and SetComment
        // ignores the value for them.
        return fmt == FileFormat.Jpeg ? jpeg.Comment : string.Empty;
    }

    public void SetComment(string value)
    {
        if (fmt == FileFormat.Jpeg)
            jpeg.Comment = value;
    }
}
