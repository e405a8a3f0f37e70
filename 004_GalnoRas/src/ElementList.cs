/*
 * An ASN.1 collection that is filled from one element, an array or an ItemList. The array
 * constructor always orders the elements with SortByEncoding, and the ItemList constructor does so
 * only when sort is true. WriteTo serializes every element into a buffer and emits them as one
 * encoded value.
 */
using System.Diagnostics;
using System.IO;

internal partial class ElementList : Asn1Collection
{
    public ElementList(AsnEncodable element) : base(1)
    {
        this.AddElement(element);
    }

    public ElementList(params AsnEncodable[] elements) : base(elements.Length)
    {
        foreach (AsnEncodable element in elements)
        {
            this.AddElement(element);
        }

        SortByEncoding();
    }

    internal ElementList(ItemList items, bool sort) : base(items.Length())
    {
        foreach (AsnEncodable element in items)
        {
            this.AddElement(element);
        }

        if (sort)
        {
            SortByEncoding();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ElementList Empty = new ElementList();

    public static ElementList Create(ItemList items)
    {
        // Empty input returns the shared Empty instance instead of a new list, so callers may
        // receive the same object repeatedly.
        if (items.Length() < 1)
        {
            return Empty;
        }

        return new ElementList(items);
    }

    internal static ElementList Create(ItemList items, bool sort)
    {
        if (items.Length() < 1)
        {
            return Empty;
        }

        return new ElementList(items, sort);
    }

    internal override void WriteTo(Asn1OutputStream output)
    {
        MemoryStream buffer = new MemoryStream();
        Asn1OutputStream elementStream = new Asn1OutputStream(buffer);
        foreach (AsnEncodable element in this)
        {
            elementStream.WriteObject(element);
        }

        elementStream.Close();
        byte[] bytes = buffer.ToArray();
        // The contents are the concatenated encodings of all elements in their current order,
        // written under tag 49.
        output.WriteEncoded(49, bytes);
    }
}
