/*
 * Reads TIFF IFD tags from a byte block, choosing a big- or little-endian reader by the flag. Any
 * exception is reported by returning false instead of being thrown.
 */
using System;
using System.Text;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using System.Collections.Generic;

internal sealed class TiffHeaderDetector : ITiffTagReader {
    public TiffHeaderDetector() {
    }
    public bool TryParseTags(byte[] data, bool bigEndian, ref List<TiffDataType> tags) {
        try {
            string text = Encoding.ASCII.GetString(data, 0, data.Length);
            int offset = 0;
            // Reading starts 12 bytes in only when the whole block, read as ASCII, equals the
            // decoded string.
            if (text == StringTable.DecodeString(2109628431)) {
                offset = 12;
            }
            // Tags are appended to the caller's list rather than replacing it.
            tags.AddRange(bigEndian ? TiffStreamHelper.ReadIfdTags(new BigEndianReader4(data, offset, data.Length - offset), 0L) : TiffStreamHelper.ReadIfdTags(new TiffStreamReader(data, offset, data.Length - offset), 0L));
            return true;
        }
        catch (Exception) {
            return false;
        }
    }
}
