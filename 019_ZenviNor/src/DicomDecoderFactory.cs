/*
 * Chooses the raster writer for a DICOM export. After null checks on the stream, canvas and
 * options, it dispatches on the compression type. For uncompressed and RLE data it then dispatches
 * on the color type as well, and hands the same three arguments to the chosen class's constructor.
 * Any combination that is not matched throws NotSupportedException, with the unmatched enum value
 * formatted into the message.
 */
using System;

internal static class DicomDecoderFactory {
    public static RasterWriterBase CreateDecoder(System.IO.Stream stream, RasterCanvas canvas, DicomExport options) {
        // Each argument is checked in order, and a null one throws ArgumentNullException whose
        // parameter name comes from the resource strings.
        if (stream == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923661744));
        }

        if (canvas == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923661787));
        }

        if (options == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923661782));
        }

        // Compression types not listed fall through default to the NotSupportedException after the
        // switch.
        switch (options.GetCompression().Type) {
        default:
            break;

        case ZenviNor.FileFormats.Dicom.CompressionType.None:
            return CreateUncompressedDecoder(stream, canvas, options);

        case ZenviNor.FileFormats.Dicom.CompressionType.Jpeg:
            return new DefaultDescriptorBuilder(stream, canvas, options);

        case ZenviNor.FileFormats.Dicom.CompressionType.Jpeg2000:
            return new DicomRgbDataSource(stream, canvas, options);

        case ZenviNor.FileFormats.Dicom.CompressionType.Rle:
            return CreateRleDecoder(stream, canvas, options);
        }

        throw new System.NotSupportedException(string.Format(ResourceStrings2.GetString(-923661761), (object)options.GetCompression().Type));
    }

    /// <summary>
    /// Uncompressed data accepts three color types: 8-bit grayscale, 16-bit grayscale and 24-bit
    /// RGB.
    /// </summary>
    private static RasterWriterBase CreateUncompressedDecoder(System.IO.Stream stream, RasterCanvas canvas, DicomExport options) {
        switch (options.GetColorType()) {
        default:
            break;

        case ZenviNor.FileFormats.Dicom.ColorType.Grayscale8Bit:
            return new GrayscalePixelConverter(stream, canvas, options);

        case ZenviNor.FileFormats.Dicom.ColorType.Grayscale16Bit:
            return new Luma16PixelWriter(stream, canvas, options);

        case ZenviNor.FileFormats.Dicom.ColorType.Rgb24Bit:
            return new RgbPixelConverter(stream, canvas, options);
        }

        throw new System.NotSupportedException(string.Format(ResourceStrings2.GetString(-923661343), (object)options.GetColorType()));
    }

    /// <summary>
    /// RLE accepts only 8-bit grayscale and 24-bit RGB, so 16-bit grayscale, which the uncompressed
    /// path takes, throws here.
    /// </summary>
    private static RasterWriterBase CreateRleDecoder(System.IO.Stream stream, RasterCanvas canvas, DicomExport options) {
        ZenviNor.FileFormats.Dicom.ColorType colorType = options.GetColorType();

        if (colorType == ZenviNor.FileFormats.Dicom.ColorType.Grayscale8Bit) {
            return new TileEncoder(stream, canvas, options);
        }

        if (colorType == ZenviNor.FileFormats.Dicom.ColorType.Rgb24Bit) {
            return new RgbDecoder(stream, canvas, options);
        }

        throw new System.NotSupportedException(string.Format(ResourceStrings2.GetString(-923661343), (object)options.GetColorType()));
    }
}
