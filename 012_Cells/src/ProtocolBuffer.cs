/// <summary>
/// Builds a payload record of kind 4118 in which InitializeBuffer writes a count byte and then the
/// numbers 1 to count at even offsets; count 3 gives 3,0,1,0,2,0,3,0.
/// </summary>
internal sealed class ProtocolBuffer : PayloadRecord {
    internal ProtocolBuffer() {
        SetKind((short) 4118);
        SetSize((short) 10);
    }
    internal void InitializeBuffer(int count) {
        SetSize((short) (count * 2 + 2));
        payload = new byte[(int) GetSize()];
        payload[0] = (byte) count;
        for (int i = 1; i <= count; ++i) {
            payload[i * 2] = (byte) i;
        }
    }
}
