internal sealed class NameValueRecord : SerializableBlock {
    private string label;
    private string text;
    public string GetLabel() { return label; }
    public void SetLabel(string value) { label = value; }
    public string GetText() { return text; }
    public void SetText(string value) { text = value; }
    /// <summary>
    /// Layout: a fixed 4-byte big-endian value, the text as UTF-16 code units in machine byte
    /// order, one zero byte, then the label. Both strings must be non-null; empty strings add no
    /// bytes.
    /// </summary>
    protected override byte[] GetPayload() {
        int textLength = text.Length * 2;
        int labelLength = label.Length * 2;
        byte[] payload = new byte[4 + textLength + 1 + labelLength];
        ByteOrderConverter.WriteUInt32BigEndian(1950701684u, payload, 0);
        int position = 4;
        System.Buffer.BlockCopy(text.ToCharArray(), 0, payload, position, textLength);
        position += textLength;
        payload[position++] = 0;
        System.Buffer.BlockCopy(label.ToCharArray(), 0, payload, position, labelLength);
        return payload;
    }
}
