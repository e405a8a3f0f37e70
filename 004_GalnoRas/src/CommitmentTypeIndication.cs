using System;

/**
* Commitment type qualifiers, used in the Commitment-Type-Indication attribute (RFC3126).
* <pre>
*     CommitmentTypeIndication ::= SEQUENCE {
*         commitmentTypeId   CommitmentTypeIdentifier,
*         commitmentTypeQualifier   SEQUENCE SIZE (1..MAX) OF CommitmentTypeQualifier OPTIONAL }
*
*     CommitmentTypeIdentifier ::= OBJECT IDENTIFIER
*
*     CommitmentTypeQualifier ::= SEQUENCE {
*         commitmentTypeIdentifier  CommitmentTypeIdentifier,
*         qualifier          ANY DEFINED BY commitmentTypeIdentifier OPTIONAL }
* </pre>
*/
internal sealed class CommitmentTypeIndication
    : AsnEncodable
{
    /// <summary>
    /// Always set, and never null after construction.
    /// </summary>
    private readonly ObjectIdentifier commitmentTypeId;
    /// <summary>
    /// Null when the optional qualifier sequence is absent.
    /// </summary>
    private readonly EncodableSequence commitmentTypeQualifier;

    public CommitmentTypeIndication(
        EncodableSequence seq)
    {
        if (seq == null)
        {
            throw new ArgumentNullException("seq");
        }

        // Only the identifier and the optional qualifier sequence are allowed, so the count must
        // be 1 or 2. Elements of the wrong type make the casts throw.
        if (seq.GetCount() < 1 || seq.GetCount() > 2)
        {
            throw new ArgumentException("Bad sequence size: " + seq.GetCount(), "seq");
        }

        this.commitmentTypeId = (ObjectIdentifier)seq[0].GetContent();

        if (seq.GetCount() > 1)
        {
            this.commitmentTypeQualifier = (EncodableSequence)seq[1].GetContent();
        }
    }

    public CommitmentTypeIndication(
        ObjectIdentifier commitmentTypeId,
        EncodableSequence commitmentTypeQualifier)
    {
        if (commitmentTypeId == null)
        {
            throw new ArgumentNullException("commitmentTypeId");
        }

        this.commitmentTypeId = commitmentTypeId;

        // A null qualifier leaves the field null, and it is then left out when encoding.
        if (commitmentTypeQualifier != null)
        {
            this.commitmentTypeQualifier = commitmentTypeQualifier;
        }
    }

    /// <summary>
    /// Null yields null and an existing instance is returned as it is. Only a sequence is parsed;
    /// anything else throws.
    /// </summary>
    public static CommitmentTypeIndication FromObject(
        object obj)
    {
        if (obj == null)
            return null;

        if (obj is CommitmentTypeIndication)
            return (CommitmentTypeIndication)obj;

        if (obj is EncodableSequence)
            return new CommitmentTypeIndication((EncodableSequence)obj);

        throw new ArgumentException("Unknown object in 'CommitmentTypeIndication' factory: "
            + obj.GetType().Name, "obj");
    }

    public ObjectIdentifier GetCommitmentTypeId()
    {
        return commitmentTypeId;
    }

    public EncodableSequence GetQualifiers()
    {
        return commitmentTypeQualifier;
    }

    /**
     * <pre>
     * CommitmentTypeIndication ::= SEQUENCE {
     *         commitmentTypeId   CommitmentTypeIdentifier,
     *         commitmentTypeQualifier SEQUENCE SIZE (1..MAX) OF CommitmentTypeQualifier OPTIONAL }
     * 
     * CommitmentTypeIdentifier ::=  OBJECT IDENTIFIER
     * </pre>
     * 
     * @return a basic ASN.1 object representation.
     */
    public override PdfObject GetContent()
    {
        // The identifier always comes first. The qualifiers are appended only when present, so
        // reparsing the result gives a sequence of 1 or 2 elements.
        ItemList v = new ItemList(new AsnEncodable[] { commitmentTypeId });

        if (commitmentTypeQualifier != null)
        {
            v.AddRange(new AsnEncodable[] { commitmentTypeQualifier });
        }

        return new DerSequence(v);
    }
}
