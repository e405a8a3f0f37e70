/// <summary>
/// Wraps an offset and a data block as a line-cap element and keeps the line cap given at
/// construction, which its private setter leaves unchangeable afterwards.
/// </summary>
internal sealed class TypedRecord : ElementFactory2 {
    private LineCap2 header;
    internal TypedRecord(long offset, byte[] data, LineCap2 lineCap) : base(offset, data) {
        SetHeader(lineCap);
    }
    internal override BlockKind CreateElement() {
        return BlockKind.LineCap;
    }
    internal LineCap2 GetHeader() {
        return header;
    }
    private void SetHeader(LineCap2 value) {
        header = value;
    }
}
