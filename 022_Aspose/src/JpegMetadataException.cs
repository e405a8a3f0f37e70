/*
 * Exception that carries the metadata gathered from a JPEG stream (Adobe marker, JFIF, Exif and
 * XMP), along with a chunk record and the stream, under a fixed message from the string table.
 */
using System.IO;
using Aspose.PSD.Exif;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.Xmp;
using Aspose.PSD.CoreExceptions;

[LabelAttribute3]
internal sealed class JpegMetadataException : FrameworkException
{
    private readonly ChunkRecord chunk;
    private readonly Stream baseStream;
    private readonly AdobeMarker baseMetadata;
    private readonly JFIFData baseJFIFData;
    private readonly ExifData baseExifMetadata;
    private readonly XmpPacketWrapper baseXmpData;

    /// <summary>
    /// Every argument is stored as given with no null checks, so any getter may return null.
    /// </summary>
    public JpegMetadataException(ChunkRecord chunk, Stream stream, AdobeMarker metadata, JFIFData JFIFData, ExifData exifMetadata, XmpPacketWrapper xmpData) : base(StringTable.DecodeString(2109632214))
    {
        this.chunk = chunk;
        this.baseStream = stream;
        this.baseMetadata = metadata;
        this.baseJFIFData = JFIFData;
        this.baseExifMetadata = exifMetadata;
        this.baseXmpData = xmpData;
    }

    /// <summary>
    /// Returns the Adobe marker despite the method name.
    /// </summary>
    public AdobeMarker GetFrameInfo()
    {
        return this.baseMetadata;
    }

    public JFIFData GetJfifData()
    {
        return this.baseJFIFData;
    }

    public ExifData GetExifData()
    {
        return this.baseExifMetadata;
    }

    public XmpPacketWrapper GetXmpPacket()
    {
        return this.baseXmpData;
    }
}
