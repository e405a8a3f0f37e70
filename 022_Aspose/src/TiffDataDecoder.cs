/// <summary>
/// Reads TIFF directory tags from a byte array and appends them to the caller's list.
/// </summary>
internal sealed class TiffDataDecoder : ITiffTagReader {
    public TiffDataDecoder() {
    }
    /// <summary>
    /// When the whole payload, read as ASCII, equals a fixed marker string, reading starts 12 bytes
    /// in. Any exception during reading returns false.
    /// </summary>
    public bool TryParseTags(byte[] data, bool flag, ref System.Collections.Generic.List<Aspose.PSD.FileFormats.Tiff.TiffDataType> tags) {
        try {
            string text = System.Text.Encoding.ASCII.GetString(data, 0, data.Length);
            int offset = 0;
            if (text == StringTable.DecodeString(2109628605)) {
                offset = 12;
            }
            tags.AddRange(TiffStreamHelper.ReadIfdTags(new Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader(data, offset, data.Length - offset), 0L));
            return true;
        } catch (System.Exception) {
            return false;
        }
    }
}
