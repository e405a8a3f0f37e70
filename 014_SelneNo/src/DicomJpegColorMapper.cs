/*
 * Maps a ColorType to a JPEG color mode and to a byte count per pixel. Any type outside the listed
 * cases throws NotSupportedException, with the type in the message.
 */
using System;
using SelneNo.FileFormats.Dicom;
using SelneNo.FileFormats.Jpeg;

#pragma warning disable 

internal static class DicomJpegColorMapper
{
    public static JpegCompressionColorMode ToJpegColorMode(ColorType colorType)
    {
        return colorType switch
        {
            ColorType.Grayscale8Bit => JpegCompressionColorMode.Grayscale,
            ColorType.Rgb24Bit => JpegCompressionColorMode.Rgb,
            _ => throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312670163), colorType)),
        };
    }

    public static int GetBytesPerPixel(ColorType colorType)
    {
        // Grayscale16Bit gets a size here but has no case in ToJpegColorMode, so passing it there
        // throws.
        return colorType switch
        {
            ColorType.Grayscale8Bit => 1,
            ColorType.Grayscale16Bit => 2,
            ColorType.Rgb24Bit => 3,
            _ => throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312670163), colorType)),
        };
    }
}
