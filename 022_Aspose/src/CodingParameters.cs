/// <summary>
/// Holds the settings for one coding setup: layer count, tile width and height, code-block width,
/// progression order and an array of per-component entries. Every member is a plain get/set pair
/// with no checks, so zero, negative or null values pass through unchanged. The component array is
/// handed out and taken in by reference, so a caller that changes its elements changes what this
/// object holds.
/// </summary>
internal sealed class CodingParameters {
    private int layerCount;
    private uint tileWidth;
    private Aspose.PSD.FileFormats.Jpeg2000.OpenJpeg.ProgressionOrder progressionOrder;
    private uint tileHeight;
    private uint codeBlockWidth;
    private DeflateState2[] components;
    public CodingParameters() {
    }
    public int GetLayerCount() {
        return layerCount;
    }
    public void SetLayerCount(int value) {
        layerCount = value;
    }
    public uint GetTileWidth() {
        return tileWidth;
    }
    public void SetTileWidth(uint value) {
        tileWidth = value;
    }
    public Aspose.PSD.FileFormats.Jpeg2000.OpenJpeg.ProgressionOrder GetProgressionOrder() {
        return progressionOrder;
    }
    public void SetProgressionOrder(Aspose.PSD.FileFormats.Jpeg2000.OpenJpeg.ProgressionOrder value) {
        progressionOrder = value;
    }
    public uint GetTileHeight() {
        return tileHeight;
    }
    public void SetTileHeight(uint value) {
        tileHeight = value;
    }
    public uint GetCodeBlockWidth() {
        return codeBlockWidth;
    }
    public void SetCodeBlockWidth(uint value) {
        codeBlockWidth = value;
    }
    public DeflateState2[] GetComponents() {
        return components;
    }
    public void SetComponents(DeflateState2[] value) {
        components = value;
    }
}
