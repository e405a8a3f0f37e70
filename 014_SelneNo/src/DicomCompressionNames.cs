/*
 * Maps DICOM image options to a string chosen by compression type, and for JPEG the JPEG
 * compression mode makes the choice. Each result string comes from StringDecoder by a numeric id.
 * Null options throw ArgumentNullException. A type or mode not listed throws
 * NotSupportedException, with that value formatted into the message.
 */
using System;
using SelneNo.FileFormats.Dicom;
using SelneNo.FileFormats.Jpeg;
using SelneNo.ImageOptions;

internal static class DicomCompressionNames
{
    public static string GetCompressionName(DicomOptions imageOptions)
    {
        // Null options fail here, before Compression is read.
        if (imageOptions is null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312670945));
        }

        switch (imageOptions.Compression.Type)
        {
            case CompressionType.None:
                return StringDecoder.DecodeString(312610916);

            case CompressionType.Jpeg:
                // For JPEG, the mode inside the JPEG options picks the string, not the compression
                // type alone.
                return GetCompressionTransferSyntaxUid(imageOptions.Compression.Jpeg);

            case CompressionType.Jpeg2000:
                return StringDecoder.DecodeString(312612992);

            case CompressionType.Rle:
                return StringDecoder.DecodeString(312613755);

            default:
                throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312669217), imageOptions.Compression.Type));
        }
    }

    private static string GetCompressionTransferSyntaxUid(JpegOptions imageOptions)
    {
        switch (imageOptions.CompressionType)
        {
            case JpegCompressionMode.Baseline:
                return StringDecoder.DecodeString(312611759);

            // Progressive and Lossless share one case, so both modes return the same string.
            case JpegCompressionMode.Progressive:
            case JpegCompressionMode.Lossless:
                return StringDecoder.DecodeString(312612450);

            case JpegCompressionMode.JpegLs:
                return StringDecoder.DecodeString(312613221);

            default:
                throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312669217), imageOptions.CompressionType));
        }
    }
}
