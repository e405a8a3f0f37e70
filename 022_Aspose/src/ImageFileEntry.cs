/// <summary>
/// Record of one image entry: file offset, width, height, index, format, name, load flag and
/// metadata.
/// </summary>
internal sealed class ImageFileEntry {
    private long offset;
    private int width;
    private int height;
    private int index;
    private EntryFormat format;
    private string name;
    private bool isLoaded;
    private EntryMetadata metadata;
    public ImageFileEntry() {
    }
}
