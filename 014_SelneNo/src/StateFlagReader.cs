/// <summary>
/// Wraps a byte buffer whose Initialize reads one 32-bit integer as a state flag. IsSet reports
/// whether that value is nonzero.
/// </summary>
[Label]
internal sealed class StateFlagReader : BinaryBufferReader {
    private int value;
    public StateFlagReader(byte[] data) : base(data) {
        SetOwner(BinaryRecordType.StateFlag);
    }
    public int GetValue() {
        return value;
    }
    public void SetValue(int newValue) {
        value = newValue;
    }
    public bool IsSet() {
        return value != 0;
    }
    public override void Initialize() {
        SetValue(ReadInt32());
    }
}
