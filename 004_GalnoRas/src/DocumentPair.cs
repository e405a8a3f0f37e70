internal sealed class DocumentPair
{
    private ObjectIdentifier firstPart;
    private ISizedNode parts;

    public DocumentPair(IRowNode row)
    {
        // Two Sibling() calls fill the fields in this order. A wrong type throws
        // InvalidCastException.
        firstPart = (ObjectIdentifier)row.Sibling();
        parts = (ISizedNode)row.Sibling();
    }

    public ObjectIdentifier GetFirstPart()
    {
        return firstPart;
    }

    public IContentProvider GetPart(int index)
    {
        if (parts == null)
        {
            // A null parts yields null for every index.
            return null;
        }

        return parts.Resize(index, true);
    }
}
