/// <summary>
/// An identifier with optional parameters.
/// </summary>
internal sealed class IdentifierPair : AsnEncodable
{
    /// <summary>
    /// The identifier.
    /// </summary>
    private SequenceItem identifier;

    /// <summary>
    /// The parameters.
    /// </summary>
    private CertificateList2 parameters;

    /// <summary>
    /// Initializes a new instance of the <see cref="IdentifierPair"/> class.
    /// </summary>
    /// <param name="identifier">
    /// The identifier.
    /// </param>
    public IdentifierPair(SequenceItem identifier)
    {
        this.identifier = identifier;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IdentifierPair"/> class.
    /// </summary>
    /// <param name="sequence">
    /// The sequence.
    /// </param>
    private IdentifierPair(EncodableSequence sequence)
    {
        // The first element is always the identifier. Parameters are read only when the sequence
        // has exactly two elements; any other count leaves them null.
        this.identifier = SequenceItem.Wrap(sequence[0]);
        if (sequence.GetCount() == 2)
        {
            this.parameters = CertificateList2.GetInstance(sequence[1]);
        }
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <param name="param">
    /// The param.
    /// </param>
    /// <returns>
    /// The <see cref="IdentifierPair"/>.
    /// </returns>
    public static IdentifierPair FromObject(object param)
    {
        // An existing instance is returned as is, not copied. Null gives null, and anything else
        // is read as a sequence.
        if (param is IdentifierPair)
        {
            return (IdentifierPair)param;
        }

        return param != null ? 
               new IdentifierPair(EncodableSequence.FromObject(param)) : 
               null;
    }

    /// <summary>
    /// Gets the identifier.
    /// </summary>
    /// <returns>
    /// The <see cref="SequenceItem"/>.
    /// </returns>
    public SequenceItem Identifier()
    {
        return this.identifier;
    }

    /// <summary>
    /// Gets the parameters.
    /// </summary>
    /// <returns>
    /// The <see cref="CertificateList2"/>.
    /// </returns>
    public CertificateList2 Parameters()
    {
        return this.parameters;
    }

    /// <summary>
    /// Gets the encoded content.
    /// </summary>
    /// <returns>
    /// The <see cref="PdfObject"/>.
    /// </returns>
    public override PdfObject GetContent()
    {
        // The identifier is added first, which is the position the sequence constructor reads it
        // back from. The parameters go through AddRangeNonNull after it.
        ItemList v = new ItemList(new AsnEncodable[] { this.identifier });
        v.AddRangeNonNull(new AsnEncodable[] { this.parameters });

        return new DerSequence(v);
    }
}
