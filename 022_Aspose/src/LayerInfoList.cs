/// <summary>
/// Holds a HuffmanTable array that is null until SetItems stores one; GetItems returns that same
/// array.
/// </summary>
internal sealed class LayerInfoList
{
    private HuffmanTable[] _range;

    public LayerInfoList()
    {
    }

    public HuffmanTable[] GetItems()
    {
        return _range;
    }

    public void SetItems(HuffmanTable[] value)
    {
        _range = value;
    }
}
