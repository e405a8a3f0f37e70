/// <summary>
/// Reader over a byte array, tagged as a handle-reference record. Its Reset reads one unsigned
/// 32-bit value and stores it as the handle.
/// </summary>
internal sealed class HandleReference4 : ByteStreamReader3 {
    private uint handleValue;

    public HandleReference4(byte[] bytes)
: base(bytes) {
SetOwner(RecordKind2.HandleReference);
    }

    public uint GetHandleValue() {
        return this.handleValue;
    }

    public void SetHandleValue(uint value) {
        this.handleValue = value;
    }

    public override void Reset() {
        SetHandleValue(ReadUInt32());
    }
}
