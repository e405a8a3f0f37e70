/// <summary>
/// An encodable term that pairs an object identifier with its value.
/// </summary>
internal sealed class ConditionTerm : AsnEncodable
{
    private readonly ObjectIdentifier left;
    private readonly PdfObject right;

    // Constructors
    public ConditionTerm(BigNumber number)
    {
        // A number term pairs the Number identifier with the number wrapped as an octet string.
        this.left = TermIdentifiers.Number;
        this.right = new OctetStringWrapper(number);
    }

    public ConditionTerm(int majorVersion, int minorVersion, int revisionNumber, int buildNumber)
    {
        this.left = TermIdentifiers.Version;

        AsnEncodable[] majorItems = new AsnEncodable[] { new OctetStringWrapper(majorVersion) };
        ItemList items = new ItemList(majorItems);

        // For example, 1, 2, 0, 7 yields the sequence (1, MinorVersion, 2) and drops the build
        // number 7, while 1, 2, 3, 4 yields (1, BuildAndRevision, (2, 3, 4)).
        if (revisionNumber == 0)
        {
            AsnEncodable[] minorItems = new AsnEncodable[] { TermIdentifiers.MinorVersion, new OctetStringWrapper(minorVersion) };
            items.AddRange(minorItems);
        }
        else
        {
            AsnEncodable[] numbers = new AsnEncodable[]
            {
                new OctetStringWrapper(minorVersion),
                new OctetStringWrapper(revisionNumber),
                new OctetStringWrapper(buildNumber)
            };
            AsnEncodable[] buildItems = new AsnEncodable[] { TermIdentifiers.BuildAndRevision, new DerSequence(numbers) };
            items.AddRange(buildItems);
        }
        this.right = new DerSequence(items);
    }

    internal ConditionTerm(EncodableSequence sequence)
    {
        // Expects the identifier at index 0 and the value at index 1, the order GetContent writes;
        // other element types throw InvalidCastException.
        this.left = (ObjectIdentifier)sequence[0];
        this.right = (PdfObject)sequence[1];
    }

    // Methods
    public ObjectIdentifier GetLeft()
    {
        return this.left;
    }

    public PdfObject GetRight()
    {
        return this.right;
    }

    public override PdfObject GetContent()
    {
        // Re-encodes the pair as a two-element DER sequence with left first.
        AsnEncodable[] items = new AsnEncodable[] { this.left, this.right };
        return new DerSequence(items);
    }
}
