/// <summary>
/// Chooses the image descriptor for DICOM output from the options' colour type. 8-bit grayscale,
/// 16-bit grayscale and 24-bit RGB each get a fixed descriptor, and RGB also takes its compression
/// and photometric string from the options. Null options and any other colour type throw.
/// </summary>
internal static class DicomFormatFactory
{
    public static ImageDescriptor Create(SelneNo.ImageOptions.DicomOptions options)
    {
        if (options == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1523033221));
        }

        switch (options.ColorType)
        {
            case SelneNo.FileFormats.Dicom.ColorType.Grayscale8Bit:
                return CreateGrayscale8();
            case SelneNo.FileFormats.Dicom.ColorType.Grayscale16Bit:
                return CreateGrayscale16();
            case SelneNo.FileFormats.Dicom.ColorType.Rgb24Bit:
                return CreateRgb24(options);
            default:
                throw new System.NotSupportedException(string.Format(StringTable.GetString(1523034272), options.ColorType));
        }
    }

    private static ImageDescriptor CreateGrayscale8()
    {
        return new ImageDescriptor(StringTable.GetString(1523012119), DicomCompression.None, PlanarConfiguration.Interleaved, 1, 8, 8, 7);
    }

    /// <summary>
    /// Matches the 8-bit descriptor except that 16, 16, 15 replace 8, 8, 7.
    /// </summary>
    private static ImageDescriptor CreateGrayscale16()
    {
        return new ImageDescriptor(StringTable.GetString(1523012119), DicomCompression.None, PlanarConfiguration.Interleaved, 1, 16, 16, 15);
    }

    private static ImageDescriptor CreateRgb24(SelneNo.ImageOptions.DicomOptions options)
    {
        // Only RLE changes the result: every other compression type gets an uncompressed
        // descriptor with the second string. RGB descriptors pass 3 where the grayscale ones pass
        // 1.
        bool isRle = options.Compression.Type == SelneNo.FileFormats.Dicom.CompressionType.Rle;
        string photometric = isRle ? StringTable.GetString(1523012327) : StringTable.GetString(1523012349);
        DicomCompression compression = isRle ? DicomCompression.Rle : DicomCompression.None;
        return new ImageDescriptor(photometric, compression, PlanarConfiguration.Interleaved, 3, 8, 8, 7);
    }
}
