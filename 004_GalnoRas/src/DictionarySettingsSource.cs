/*
 * Wraps a DER sequence, either given directly or built from a dictionary in which each key and
 * value pair becomes a two-element sequence of object identifiers.
 */
using System.Collections;

internal sealed class DictionarySettingsSource : AsnEncodable
{
    private readonly EncodableSequence sequence;

    public DictionarySettingsSource(EncodableSequence a)
    {
        this.sequence = a;
    }

    public DictionarySettingsSource(IDictionary a)
    {
        ItemList items = new ItemList(new AsnEncodable[0]);
        // Keys and values are cast to string, so a key or value of any other type throws
        // InvalidCastException.
        foreach (string key in a.Keys) {
            string value = (string)a[key];
            items.AddRange(new AsnEncodable[] { new DerSequence(new AsnEncodable[] { new ObjectIdentifier(key), new ObjectIdentifier(value) }) });
        }
        this.sequence = new DerSequence(items);
    }

    public override PdfObject GetContent()
    {
        return this.sequence;
    }
}
