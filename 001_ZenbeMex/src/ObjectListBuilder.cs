/// <summary>
/// Accumulates image entries in the order they are added and rejects null data with
/// ArgumentException. Build copies the list into a new ImageCollection, so later additions do not
/// change a collection already built.
/// </summary>
internal sealed class ObjectListBuilder
{
    private readonly System.Collections.Generic.List<IImageEntry> entries = new System.Collections.Generic.List<IImageEntry>();

    public ObjectListBuilder()
    {
    }

    public void AddEntry(ImageEntry.ImageKind kind, byte[] data)
    {
        if (data == null)
        {
            throw new System.ArgumentException(StringTable.cgza(1246072480), StringTable.cgza(1246072448));
        }
        entries.Add(new ImageEntry(kind, data));
    }

    public ImageCollection Build()
    {
        return new ImageCollection(entries.ToArray());
    }
}
