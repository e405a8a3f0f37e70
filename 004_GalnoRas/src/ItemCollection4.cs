/// <summary>
/// Holds CompositeEffect items and encodes them as a BER sequence. The constructors and GetItems
/// copy the array itself, but the elements are shared.
/// </summary>
internal sealed class ItemCollection4 : AsnEncodable
{
    private readonly CompositeEffect[] _items;

    public ItemCollection4(EncodableSequence _sequence)
    {
        // Builds each item with CompositeEffect.Create, keeping sequence order.
        _items = new CompositeEffect[_sequence.GetCount()];
        for (int i = 0; i != _items.Length; i++)
        {
            _items[i] = CompositeEffect.Create(_sequence[i]);
        }
    }

    public ItemCollection4(CompositeEffect[] _data)
    {
        _items = (CompositeEffect[])_data.Clone();
    }

    public CompositeEffect[] GetItems()
    {
        return (CompositeEffect[])_items.Clone();
    }

    public override PdfObject GetContent()
    {
        return new BerSequence((AsnEncodable[])_items);
    }
}
