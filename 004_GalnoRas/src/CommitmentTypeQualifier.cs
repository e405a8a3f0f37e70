/*
 * Wraps an ASN.1 commitment type qualifier: an object identifier plus an optional qualifier value,
 * built either from those two parts or from an encoded sequence of one or two elements. Create
 * accepts null, an existing instance or a sequence. GetContent turns the pair back into a DER
 * sequence with the identifier first and the qualifier only when one is present.
 */
using System;

/**
* Commitment type qualifiers, used in the Commitment-Type-Indication attribute (RFC3126).
*
* <pre>
*      CommitmentTypeQualifier ::= SEQUENCE {
*        commitmentTypeIdentifier CommitmentTypeIdentifier,
*        qualifier          ANY DEFINED BY commitmentTypeIdentifier OPTIONAL }
*
*      CommitmentTypeIdentifier ::= OBJECT IDENTIFIER
* </pre>
*/
internal sealed class CommitmentTypeQualifier
    : AsnEncodable
{
    private readonly ObjectIdentifier commitmentTypeIdentifier;
    /// <summary>
    /// Null when no qualifier was given, in which case GetContent emits a one-element sequence.
    /// </summary>
    private readonly PdfObject qualifier;

    public CommitmentTypeQualifier(
        ObjectIdentifier commitmentTypeIdentifier,
        AsnEncodable qualifier)
    {
        if (commitmentTypeIdentifier == null)
        {
            throw new ArgumentNullException("commitmentTypeIdentifier");
        }

        this.commitmentTypeIdentifier = commitmentTypeIdentifier;
        if (qualifier != null)
        {
            // Only the qualifier's encoded content is kept, not the wrapper object passed in.
            this.qualifier = qualifier.GetContent();
        }
    }

    public CommitmentTypeQualifier(
        EncodableSequence seq)
    {
        if (seq == null)
        {
            throw new ArgumentNullException("seq");
        }

        if (seq.GetCount() < 1 || seq.GetCount() > 2)
        {
            throw new ArgumentException("Bad sequence size: " + seq.GetCount(), "seq");
        }

        // The first element's content must be an object identifier, or the cast throws.
        this.commitmentTypeIdentifier = (ObjectIdentifier)(object)seq[0].GetContent();
        if (seq.GetCount() > 1)
        {
            this.qualifier = seq[1].GetContent();
        }
    }

    public static CommitmentTypeQualifier Create(
        object obj)
    {
        if (obj == null)
            return null;

        // An existing instance is returned as is rather than rebuilt.
        if (obj is CommitmentTypeQualifier)
            return (CommitmentTypeQualifier)obj;

        if (obj is EncodableSequence)
            return new CommitmentTypeQualifier((EncodableSequence)obj);

        throw new ArgumentException("Unknown object in 'CommitmentTypeQualifier' factory: " + obj.GetType().Name, "obj");
    }


    public ObjectIdentifier GetCommitmentType()
    {
        return commitmentTypeIdentifier;
    }

    public PdfObject GetQualifier()
    {
        return qualifier;
    }

    public override PdfObject GetContent()
    {
        ItemList v = new ItemList(new AsnEncodable[] { commitmentTypeIdentifier });
        if (qualifier != null)
        {
            v.AddRange(new AsnEncodable[] { qualifier });
        }
        return new DerSequence(v);
    }
}
