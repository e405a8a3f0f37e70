/// <summary>
/// Builds DICOM export options that default to JPEG compression with fresh JpegSettings, and fills
/// gaps in caller-supplied options. A missing options object or missing compression is replaced by
/// that default, and a JPEG or JPEG 2000 compression that lacks its settings gets a new settings
/// object.
/// </summary>
internal static class DicomCompressionDefaults
{
    public static DicomExport CreateDefault()
    {
        DicomExport options = new DicomExport();
        ZenviNor.FileFormats.Dicom.Compression compression = new ZenviNor.FileFormats.Dicom.Compression() { Type = ZenviNor.FileFormats.Dicom.CompressionType.Jpeg };
        compression.SetJpegOptions(new JpegSettings());
        options.SetCompression(compression);
        return options;
    }

    /// <summary>
    /// When options is not null, this method changes and returns that same instance. Other
    /// compression types, and ones that already hold their settings, are left as they are.
    /// </summary>
    public static DicomExport EnsureOptions(DicomExport options)
    {
        DicomExport defaults = DicomCompressionDefaults.CreateDefault();
        if (options == null)
        {
            return defaults;
        }
        if (options.GetCompression() == null)
        {
            // The borrowed compression comes from the defaults this call just built, so no two
            // calls share it.
            options.SetCompression(defaults.GetCompression());
        }
        else if (options.GetCompression().Type == ZenviNor.FileFormats.Dicom.CompressionType.Jpeg && options.GetCompression().GetJpegOptions() == null)
        {
            options.GetCompression().SetJpegOptions(new JpegSettings());
        }
        else if (options.GetCompression().Type == ZenviNor.FileFormats.Dicom.CompressionType.Jpeg2000 && options.GetCompression().GetJpeg2000Options() == null)
        {
            options.GetCompression().SetJpeg2000Options(new Jpeg2000Options());
        }
        return options;
    }
}
