/// <summary>
/// Probes a stream for DXF content. ReadVersion rewinds and scans tag values for a marker, first as
/// ASCII and then as binary, and returns the value that follows the marker. CheckFormat tests the
/// leading bytes for one format. HasEntitiesSection scans tags for the ENTITIES section name
/// following a marker.
/// </summary>
[Label]
internal static class DxfFormatDetector {
    public static string ReadVersion(System.IO.Stream stream, ChannelSettings settings) {
        // Each attempt rewinds first because the ASCII pass consumes the stream. The result is
        // null when neither format yields a value.
        stream.Seek(0L, System.IO.SeekOrigin.Begin);
        string version = ReadVersionAs(stream, DumpFormat.Ascii, settings);
        if (version == null) {
            stream.Seek(0L, System.IO.SeekOrigin.Begin);
            version = ReadVersionAs(stream, DumpFormat.Binary, settings);
        }
        return version;
    }

    /// <summary>
    /// Reads from the current position without seeking. Any format other than Ascii or Binary
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public static bool CheckFormat(DumpFormat format, System.IO.Stream stream) {
        switch (format) {
        case DumpFormat.Ascii:
            return IsAsciiDxf(stream);
        case DumpFormat.Binary:
            return IsBinaryDxf(stream);
        default:
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522678504), StringTable.GetString(1522678493));
        }
    }

    public static bool HasEntitiesSection(System.IO.Stream stream, ChannelSettings settings) {
        IPageContainer reader = new TagValueReader(stream, settings);
        CadEntityValue value = reader.GetFooter();
        // Stops at end of input or at a terminating string. After a matching marker, the next
        // value is compared with the ENTITIES name, and a missing next value returns false.
        while (value != null && value.GetRawValue() != StringTable.GetString(1522931458)) {
            if (value.GetRawValue() == StringTable.GetString(1522678455)) {
                value = reader.GetFooter();
                if (value == null) {
                    return false;
                }

                if (string.Equals(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadSectionType.ENTITIES.ToString(), value.GetRawValue())) {
                    return true;
                }
            }

            value = reader.GetFooter();
        }

        return false;
    }

    private static string ReadVersionAs(System.IO.Stream stream, DumpFormat format, ChannelSettings settings) {
        IPageContainer reader = ReaderFactory.CreateReader(stream, format, settings);
        reader.Clear();
        string version = null;
        CadEntityValue value = null;
        do {
            value = reader.GetFooter();
            // The value right after the marker becomes the version. If that read returns null the
            // loop ends with null; if its raw value is null, scanning continues.
            if (value != null && value.GetRawValue() != null && value.GetRawValue() == StringTable.GetString(1522678437)) {
                value = reader.GetFooter();
                if (value != null && value.GetRawValue() != null) {
                    version = value.GetRawValue();
                    break;
                }
            }
        } while (value != null);

        return version;
    }

    private static bool IsAsciiDxf(System.IO.Stream stream) {
        bool result = false;
        byte[] buffer = new byte[255];
        try {
            // Needs a full 255-byte read. A shorter read, such as from a file under 255 bytes, or
            // any exception gives false.
            if (stream.Read(buffer, 0, 255) == 255 && System.Text.Encoding.ASCII.GetString(buffer).Contains(StringTable.GetString(1522678437))) {
                result = true;
            }
        } catch (System.Exception exception) {
            _ = exception.Message;
        }

        return result;
    }

    private static bool IsBinaryDxf(System.IO.Stream stream) {
        bool result = false;
        byte[] buffer = new byte[22];
        try {
            if (stream.Read(buffer, 0, 22) == 22) {
                // The first 18 bytes must equal a fixed string, followed by the bytes 13, 10, 26
                // and 0.
                result = System.Text.Encoding.ASCII.GetString(buffer, 0, 18).Equals(StringTable.GetString(1522678442)) && (buffer[18] == 13 && buffer[19] == 10 && buffer[20] == 26 && buffer[21] == 0);
            }
        } catch (System.Exception exception) {
            _ = exception.Message;
        }

        return result;
    }
}
