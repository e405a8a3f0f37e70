/// <summary>
/// Holds one byte array; the getter and setter pass the reference itself.
/// </summary>
internal sealed class PatternEntry {
    private byte[] data;

    public PatternEntry() {
    }

    public byte[] GetData() {
        return data;
    }

    public void SetData(byte[] value) {
        data = value;
    }
}
