/// <summary>
/// Row view over a shared byte list that is referenced rather than copied, where a movable position
/// plus a fixed stride and length locate the data.
/// </summary>
internal sealed class ByteListSegment : RowData {
    private readonly System.Collections.Generic.IList<byte> bytes;
    private readonly int stride;
    private readonly int length;
    private int position;
    public ByteListSegment(System.Collections.Generic.IList<byte> bytes, int position, int stride, int length) {
        this.bytes = bytes;
        this.position = position;
        this.stride = stride;
        this.length = length;
    }
}
