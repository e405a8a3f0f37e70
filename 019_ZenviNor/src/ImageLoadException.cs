/*
 * Exception raised on an image load failure. It carries the palette, source stream, Adobe and JFIF
 * headers, Exif data and an extra report, so handlers can inspect what had been parsed. Its
 * message is a fixed resource string.
 */
using System.IO;

[StringValue]
internal sealed class ImageLoadException : ZenviNor.CadExceptions.FrameworkException
{
    private readonly PaletteRecord palette;
    private readonly Stream stream;
    private readonly AdobeHeader header;
    private readonly JfifHeader colorProfile;
    private readonly ZenviNor.Exif.ExifData exif;
    private readonly ReportDocument extraInfo;

    /// <summary>
    /// Each argument is stored as given, and the message does not depend on any of them.
    /// </summary>
    public ImageLoadException(PaletteRecord palette, Stream stream, AdobeHeader header, JfifHeader colorProfile, ZenviNor.Exif.ExifData exif, ReportDocument extraInfo)
        : base(ResourceStrings2.GetString(-923699955))
    {
        this.palette = palette;
        this.stream = stream;
        this.header = header;
        this.colorProfile = colorProfile;
        this.exif = exif;
        this.extraInfo = extraInfo;
    }

    public AdobeHeader GetHeader()
    {
        return this.header;
    }

    public JfifHeader GetColorProfile()
    {
        return this.colorProfile;
    }

    public ZenviNor.Exif.ExifData GetExif()
    {
        return this.exif;
    }

    public ReportDocument GetExtraInfo()
    {
        return this.extraInfo;
    }
}
