/// <summary>
/// Holds a public ByteBlob array that starts empty, not null.
/// </summary>
internal sealed class ItemArrayHolder
{

    public ItemArrayHolder()
    {
        this.Items = new ByteBlob[0];
    }

    public ByteBlob[] Items;

}
