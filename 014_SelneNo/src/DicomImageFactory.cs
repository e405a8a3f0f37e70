using System;
using System.IO;
using SelneNo;

/// <summary>
/// Provides <see cref="DicomImageHandler"/> instances.
/// </summary>
internal static class DicomImageFactory
{
    /// <summary>
    /// Creates the new <see cref="DicomImageHandler"/> instance.
    /// </summary>
    /// <param name="stream">Output data stream.</param>
    /// <param name="image">Source data image.</param>
    /// <param name="saveOptions"><see cref="SelneNo.ImageOptions.DicomOptions"/> for save.</param>
    /// <returns>Returns the new <see cref="DicomImageHandler"/> instance.</returns>
    public static DicomImageHandler CreateHandler(Stream stream, RasterImage image, SelneNo.ImageOptions.DicomOptions saveOptions)
    {
        // All three arguments are checked before saveOptions.Compression is read.
        if (stream == null)
        {
            throw new ArgumentNullException("stream");
        }

        if (image == null)
        {
            throw new ArgumentNullException("image");
        }

        if (saveOptions == null)
        {
            throw new ArgumentNullException("saveOptions");
        }

        // JPEG and JPEG 2000 pick their writer without looking at the color type. None and RLE
        // dispatch further on the color type.
        switch (saveOptions.Compression.Type)
        {
            case SelneNo.FileFormats.Dicom.CompressionType.None:
                return CreateForUncompressed(stream, image, saveOptions);
            case SelneNo.FileFormats.Dicom.CompressionType.Jpeg:
                return new JpegImageOptionsProvider(stream, image, saveOptions);
            case SelneNo.FileFormats.Dicom.CompressionType.Jpeg2000:
                return new Jpeg2000Handler(stream, image, saveOptions);
            case SelneNo.FileFormats.Dicom.CompressionType.Rle:
                return CreateForRle(stream, image, saveOptions);
        }

        // Any other compression type ends here with NotSupportedException.
        throw new NotSupportedException(string.Format("Compression type '{0}' doesn't supported.", saveOptions.Compression.Type));
    }

    /// <summary>
    /// Creates <see cref="DicomImageHandler"/> for uncompressed data.
    /// </summary>
    /// <param name="stream">Output data stream.</param>
    /// <param name="image">Source data image.</param>
    /// <param name="saveOptions"><see cref="SelneNo.ImageOptions.DicomOptions"/> for save.</param>
    /// <returns>Returns <see cref="DicomImageHandler"/> for uncompressed data.</returns>
    private static DicomImageHandler CreateForUncompressed(Stream stream, RasterImage image, SelneNo.ImageOptions.DicomOptions saveOptions)
    {
        // Uncompressed output supports 8-bit grayscale, 16-bit grayscale and 24-bit RGB. Any other
        // color type throws.
        switch (saveOptions.ColorType)
        {
            case SelneNo.FileFormats.Dicom.ColorType.Grayscale8Bit:
                return new GrayscaleConverter4(stream, image, saveOptions);
            case SelneNo.FileFormats.Dicom.ColorType.Grayscale16Bit:
                return new GrayscalePixelWriter(stream, image, saveOptions);
            case SelneNo.FileFormats.Dicom.ColorType.Rgb24Bit:
                return new Rgb24Packer(stream, image, saveOptions);
        }

        throw new NotSupportedException(string.Format("Color type '{0}' doesn't supported.", saveOptions.ColorType));
    }

    /// <summary>
    /// Creates <see cref="DicomImageHandler"/> for RLE compressed data.
    /// </summary>
    /// <param name="stream">Output data stream.</param>
    /// <param name="image">Source data image.</param>
    /// <param name="saveOptions"><see cref="SelneNo.ImageOptions.DicomOptions"/> for save.</param>
    /// <returns>Returns <see cref="DicomImageHandler"/> for RLE compressed data.</returns>
    private static DicomImageHandler CreateForRle(Stream stream, RasterImage image, SelneNo.ImageOptions.DicomOptions saveOptions)
    {
        // RLE supports only 8-bit grayscale and 24-bit RGB, so 16-bit grayscale with RLE throws
        // NotSupportedException.
        switch (saveOptions.ColorType)
        {
            case SelneNo.FileFormats.Dicom.ColorType.Grayscale8Bit:
                return new GrayscaleTileProvider(stream, image, saveOptions);
            case SelneNo.FileFormats.Dicom.ColorType.Rgb24Bit:
                return new YCbCrConverter(stream, image, saveOptions);
        }

        throw new NotSupportedException(string.Format("Color type '{0}' doesn't supported.", saveOptions.ColorType));
    }
}
