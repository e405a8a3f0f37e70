/// <summary>
/// Holds decoded image information: dimensions, pixel format, decode context, data and profile
/// stream sources, JFIF, EXIF and XMP metadata, a comment, and an index from resource keys to
/// integer lists.
/// </summary>
internal sealed class PsdImageInfo {
    private int width;
    private int height;
    private Aspose.PSD.PixelFormat pixelFormat;
    private DecodeContext decodeContext;
    private Aspose.PSD.Sources.StreamSource dataSource;
    private Aspose.PSD.Sources.StreamSource profileSource;
    private Aspose.PSD.FileFormats.Jpeg.JFIFData jfifData;
    private Aspose.PSD.Exif.JpegExifData exifData;
    private Aspose.PSD.Xmp.XmpPacketWrapper xmpData;
    private string comment;
    private System.Collections.Generic.Dictionary<ResourceKey, System.Collections.Generic.List<int>> resourceIndex;
    public PsdImageInfo() {
    }
}
