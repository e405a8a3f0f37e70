/// <summary>
/// An algorithm identifier with its parameters and an optional value.
/// </summary>
internal sealed class AlgorithmWithParameters : AsnEncodable
{
    private readonly ObjectIdentifier algorithm;
    private readonly PdfObject parameters;
    private readonly Asn1Collection optionalValue;

    /// <summary>
    /// Initializes a new instance of the AlgorithmWithParameters class.
    /// </summary>
    public AlgorithmWithParameters(ObjectIdentifier algorithm, PdfObject parameters)
    {
        this.algorithm = algorithm;
        this.parameters = parameters;
        this.optionalValue = null;
    }

    /// <summary>
    /// Initializes a new instance of the AlgorithmWithParameters class.
    /// </summary>
    public AlgorithmWithParameters(ObjectIdentifier algorithm, PdfObject parameters, Asn1Collection optionalValue)
    {
        this.algorithm = algorithm;
        this.parameters = parameters;
        this.optionalValue = optionalValue;
    }

    /// <summary>
    /// Initializes a new instance of the AlgorithmWithParameters class.
    /// </summary>
    public AlgorithmWithParameters(EncodableSequence sequence)
    {
        this.algorithm = (ObjectIdentifier)sequence[0];
        // The second element is a tagged wrapper; its inner object is stored as the parameters.
        this.parameters = ((ByteValueEntry)sequence[1]).GetBaseObject();
        // A third element is optional. With two elements the optional value stays null.
        if (sequence.GetCount() == 3)
        {
            this.optionalValue = (Asn1Collection)sequence[2];
        }
    }

    /// <summary>
    /// Gets the algorithm.
    /// </summary>
    public ObjectIdentifier GetAlgorithm() => this.algorithm;

    /// <summary>
    /// Gets the parameters.
    /// </summary>
    public PdfObject GetParameters() => this.parameters;

    /// <summary>
    /// Gets the optional value.
    /// </summary>
    public Asn1Collection GetOptionalValue() => this.optionalValue;

    /// <summary>
    /// Gets the content as a sequence.
    /// </summary>
    public override PdfObject GetContent()
    {
        AsnEncodable[] items = new AsnEncodable[2];
        items[0] = this.algorithm;
        // The parameters are wrapped with tag 0, which is the inverse of the unwrapping in the
        // sequence constructor. They must be an AsnEncodable or this cast throws.
        items[1] = new ByteValueEntry(0, (AsnEncodable)this.parameters);
        ItemList list = new ItemList(items);
        // The optional value is appended last and only when present, so the sequence has two or
        // three elements, matching what the parsing constructor reads.
        if (this.optionalValue != null)
        {
            list.AddRange(new AsnEncodable[] { this.optionalValue });
        }
        return new DerSequence(list);
    }
}
