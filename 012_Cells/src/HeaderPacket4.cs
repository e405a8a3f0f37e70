/// <summary>
/// Builds a four-byte record of kind 4163. Bytes 0–1 carry the value's low 16 bits, and byte 2 is 1
/// for primary, else 2.
/// </summary>
internal sealed class HeaderPacket4 : PayloadRecord {
    internal HeaderPacket4(bool isPrimary, int value) {
        SetKind(4163);
        SetSize(4);
        payload = new byte[4];
        if (isPrimary) {
            payload[2] |= 1;
        } else {
            payload[2] = 2;
        }
        System.Array.Copy(System.BitConverter.GetBytes((ushort)value), 0, payload, 0, 2);
    }
}
