/// <summary>
/// Pixel converter with a protected byte buffer and a private offset and length.
/// </summary>
internal class ChunkBuffer : PixelConverterBase {
    protected byte[] buffer;
    private int offset;
    private int length;
    public ChunkBuffer() {
    }
}
