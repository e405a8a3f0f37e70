/// <summary>
/// Pixel converter that holds a single array of integer indices.
/// </summary>
internal sealed class IndexArrayHolder : PixelConverterBase {
    private int[] indices;
    public IndexArrayHolder() {
    }
}
