/// <summary>
/// Pairs a fixed ChannelSet source with a FontTableReader2 loader, which starts as null and can be
/// replaced at any time through SetLoader.
/// </summary>
internal sealed class ImageSourceSlot
{
    private readonly ChannelSet _source;
    private FontTableReader2 _loader;

    public ImageSourceSlot(ChannelSet source)
    {
        this._source = source;
        this._loader = null;
    }

    public ChannelSet GetSource()
    {
        return this._source;
    }

    public FontTableReader2 GetLoader()
    {
        return this._loader;
    }

    public void SetLoader(FontTableReader2 loader)
    {
        this._loader = loader;
    }
}
