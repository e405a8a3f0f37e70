internal sealed class NameValueRecord : SerializableBlock {
    private string label;
    private string text;
    public string GetLabel() { return label; }
    public void SetLabel(string value) { label = value; }
    public string GetText() { return text; }
    public void SetText(string value) { text = value; }
    /// <summary>
    /// Layout: a fixed 4-byte big-endian value, the text as Latin-1 (ISO-8859-1), one byte per
    /// char, one zero byte, then the label. Both strings must be non-null; empty strings add no
    /// bytes.
    /// </summary>
    protected override byte[] GetPayload() {
        int textLength = text.Length;
        int labelLength = label.Length;
        byte[] payload = new byte[4 + textLength + 1 + labelLength];
        ByteOrderConverter.WriteUInt32BigEndian(1950701684u, payload, 0);
        int position = 4;
        System.Text.Encoding.GetEncoding(28591).GetBytes(text, 0, text.Length, payload, position);
        position += textLength;
        payload[position++] = 0;
        System.Text.Encoding.GetEncoding(28591).GetBytes(label, 0, label.Length, payload, position);
        return payload;
    }
}
