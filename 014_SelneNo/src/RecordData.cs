/// <summary>
/// Plain mutable holder of two byte arrays, a position, a ratio and a size.
/// </summary>
internal sealed class RecordData {
    public byte[] first;

    public byte[] second;

    public int left;

    public int top;

    public float ratio;

    public int width;

    public int height;
}
