/// <summary>
/// Record whose payload is an 8-byte header followed by the text in UTF-16.
/// </summary>
internal sealed class LabelRecord : PayloadRecord {
    internal LabelRecord() {
        SetKind(unchecked((short)2136));
    }

    [ToggleAttribute(true)]
    internal void SetText(string text) {
        // Each character takes two bytes, so "Hi" gives 12. Byte 6 keeps only the low 8 bits of
        // the length.
        SetSize((short)(8 + text.Length * 2));
        payload = new byte[GetSize()];
        payload[0] = 88;
        payload[1] = 8;
        payload[2] = 18;
        payload[6] = (byte)text.Length;
        payload[7] = 1;
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(text);
        System.Array.Copy(bytes, 0, payload, 8, bytes.Length);
    }
}
