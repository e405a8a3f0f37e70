/// <summary>
/// Checks for and parses a record that starts with bytes 33 and 255, a length byte, an 8-character
/// ASCII label and a 3-byte code. ReadRecord chooses a serializer by whether the label and code
/// match the standard or alternate form, then wraps the payload in an ArchiveHeader.
/// </summary>
internal sealed class HeaderRecordReader4 : BlockReaderBase {
    public HeaderRecordReader4() {
    }
    public override bool IsValidHeader(DataSource source) {
        if (source == null) {
            throw new System.ArgumentNullException(StringTable.d(2013446013));
        }
        bool isValid = false;
        byte[] introducer = new byte[2];
        // If fewer than two bytes can be read, the method returns false instead of throwing.
        if (source.oziFd(introducer) == introducer.Length) {
            isValid = introducer[0] == 33 && introducer[1] == 255;
        }
        return isValid;
    }
    public override Block ReadRecord(DataSource source, ColorProfile2 profile) {
        byte[] header = StreamHelpers.ReadBytes(source, 14);
        if (header[0] != 33) {
            throw new DecodeException2(StringTable.d(2013445984));
        }
        if (header[1] != 255) {
            throw new DecodeException2(StringTable.d(2013445906));
        }
        // The length byte must cover at least the 8 label bytes plus the 3 code bytes.
        if (header[2] < 11) {
            throw new DecodeException2(StringTable.d(2013446107));
        }
        byte[] code, data;
        string label = System.Text.Encoding.ASCII.GetString(header, 3, 8);
        code = new byte[3];
        System.Array.Copy(header, 11, code, 0, 3);
        MatchKind kind = MatchKind.None;
        if (ArchiveHeader.MatchesCode(label, code)) {
            kind = MatchKind.Standard;
        } else if (ArchiveHeader.IsAlternateCode(new ArchiveHeader(label, code, (byte[])null))) {
            kind = MatchKind.Alternate;
        }
        IStreamSerializer serializer = DecoderFactory2.d(kind);
        if (header[2] > 11) {
            // This steps back 12 bytes to the length byte so the serializer reads from there. The
            // first 11 bytes of its output are dropped, so a 20-byte result leaves 9 data bytes.
            source.oziFd(-12L, SeekMode.Current);
            byte[] raw = serializer.Serialize(source);
            data = new byte[raw.Length - 11];
            System.Buffer.BlockCopy(raw, 11, data, 0, data.Length);
        } else {
            data = serializer.Serialize(source);
        }
        return new ArchiveHeader(label, code, data);
    }
}
