/*
 * Probes a stream to tell ASCII CAD files from binary ones and to pull out early values.
 * FindValueInCadFile rewinds and tries an ASCII reader, then rewinds again and tries a binary
 * reader; it returns the value that follows the first marker, or null. MatchesFormat checks a
 * fixed header: a marker string within the first 255 bytes for ASCII, or an exact 22-byte
 * signature for binary. HasEntitiesSection scans ASCII code values for a section named ENTITIES.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using System;
using System.IO;
using System.Text;

internal static class CadFormatDetector
{
    public static string FindValueInCadFile(Stream stream, CodePageSettings codePageSettings)
    {
        // Rewinding needs a seekable stream and discards any position the caller left.
        stream.Seek(0L, SeekOrigin.Begin);
        string text = CadFormatDetector.ReadFirstSectionValue(stream, CadFileFormat.Ascii, codePageSettings);
        if (text == null)
        {
            // The ASCII attempt has consumed the stream, so it is rewound before the binary reader
            // starts.
            stream.Seek(0L, SeekOrigin.Begin);
            text = CadFormatDetector.ReadFirstSectionValue(stream, CadFileFormat.Binary, codePageSettings);
        }
        return text;
    }

    public static bool MatchesFormat(CadFileFormat format, Stream stream)
    {
        CadFileFormat cadFileFormat = format;
        if (cadFileFormat == CadFileFormat.Ascii)
        {
            // The header checks read from the current stream position and leave the stream
            // advanced.
            return CadFormatDetector.IsAsciiCadFile(stream);
        }
        if (cadFileFormat != CadFileFormat.Binary)
        {
            // Any format other than ASCII or binary is rejected.
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923300815), ResourceStrings2.GetString(-923300858));
        }
        return CadFormatDetector.IsBinaryCadFile(stream);
    }

    public static bool HasEntitiesSection(Stream stream, CodePageSettings codePageSettings)
    {
        // Reads from the stream's current position with an ASCII reader; nothing here rewinds it.
        ICadFileFormatInfo reader = new AsciiCodeReader(stream, codePageSettings);
        CadCodeValue cadCodeValue = reader.GetCodeValue();
        // Scanning ends at a stop value or at end of input, and both cases return false.
        while (cadCodeValue != null && cadCodeValue.Value != ResourceStrings2.GetString(-923334657))
        {
            // A section-start value is followed by the section name, so the next value is compared
            // with ENTITIES.
            if (cadCodeValue.Value == ResourceStrings2.GetString(-923320075))
            {
                cadCodeValue = reader.GetCodeValue();
                if (cadCodeValue == null)
                {
                    return false;
                }
                if (string.Equals(CadSectionType.ENTITIES.ToString(), cadCodeValue.Value))
                {
                    return true;
                }
            }
            cadCodeValue = reader.GetCodeValue();
            if (cadCodeValue == null)
            {
                break;
            }
        }
        return false;
    }

    private static string ReadFirstSectionValue(Stream stream, CadFileFormat format, CodePageSettings codePageSettings)
    {
        ICadFileFormatInfo reader = CadReadHelper.CreateReader(stream, format, codePageSettings);
        reader.Reset();
        string text = null;
        CadCodeValue cadCodeValue = null;
        do
        {
            cadCodeValue = reader.GetCodeValue();
            // Returns the value right after the first marker. If the marker is the last value, the
            // next read is null, the loop ends, and null is returned.
            if (cadCodeValue != null && cadCodeValue.Value != null && cadCodeValue.Value == ResourceStrings2.GetString(-923300836))
            {
                cadCodeValue = reader.GetCodeValue();
                if (cadCodeValue != null && cadCodeValue.Value != null)
                {
                    text = cadCodeValue.Value;
                    break;
                }
            }
        }
        while (cadCodeValue != null);
        return text;
    }

    private static bool IsAsciiCadFile(Stream stream)
    {
        bool flag = false;
        byte[] array = new byte[255];
        try
        {
            // Any read shorter than 255 bytes gives false, even when the marker is present, and
            // read errors are swallowed the same way.
            if (stream.Read(array, 0, 255) == 255 && Encoding.ASCII.GetString(array).Contains(ResourceStrings2.GetString(-923300836)))
            {
                flag = true;
            }
        }
        catch
        {
        }
        return flag;
    }

    private static bool IsBinaryCadFile(Stream stream)
    {
        bool flag = false;
        byte[] array = new byte[22];
        try
        {
            if (stream.Read(array, 0, 22) == 22)
            {
                // The first 18 bytes must equal the signature text, followed exactly by the bytes
                // 13, 10, 26 and 0.
                flag = (Encoding.ASCII.GetString(array, 0, 18).Equals(ResourceStrings2.GetString(-923300371)) && array[18] == 13 && array[19] == 10 && array[20] == 26 && array[21] == 0);
            }
        }
        catch
        {
        }
        return flag;
    }
}
