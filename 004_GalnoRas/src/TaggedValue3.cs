/// <summary>
/// Holds an algorithm identifier and its content, read from a two-element ASN.1 sequence. Each
/// element is a tagged object, and GetContent re-encodes both as a DER sequence. FromObject returns
/// null for null and the same instance for an existing TaggedValue3. It wraps an EncodableSequence
/// and throws ArgumentException for anything else.
/// </summary>
internal sealed class TaggedValue3 : AsnEncodable
{
    private readonly DataStructure algorithm;
    private readonly GradientStop3 content;

    public TaggedValue3(EncodableSequence seq)
    {
        if (seq.GetCount() != 2)
        {
            throw new System.ArgumentException("Wrong number of elements in sequence", nameof(seq));
        }

        // The first element's content must itself be a sequence; anything else fails this cast
        // with InvalidCastException.
        EncodableSequence data = (EncodableSequence)seq[0].GetContent();

        // if the default algorithm object is found then substitute it
        // with the appropriate algorithm identifier.
        if (data[0].Equals(ObjectIdentifiers5.PbeWithSha1And128BitRc4))
        {
            // For this identifier, the second element of the inner sequence is passed through
            // SequenceBinding.FromObject instead of being used as it stands.
            algorithm = new DataStructure(ObjectIdentifiers5.PbeWithSha1And128BitRc4, (AsnEncodable)SequenceBinding.FromObject(data[1]));
        }
        else
        {
            algorithm = new DataStructure(data);
        }

        // The second element's content goes through GradientStop3.FromObject, which decides which
        // content types are accepted.
        content = GradientStop3.FromObject(seq[1].GetContent());
    }

    public static TaggedValue3 FromObject(object obj)
    {
        if (obj == null || obj is TaggedValue3)
        {
            return (TaggedValue3)obj;
        }

        if (obj is EncodableSequence)
        {
            return new TaggedValue3((EncodableSequence)obj);
        }

        throw new System.ArgumentException("Unknown object in factory: " + obj.GetType().FullName, "obj");
    }

    public DataStructure GetTag()
    {
        return algorithm;
    }

    public GradientStop3 GetValue()
    {
        return content;
    }

    public override PdfObject GetContent()
    {
        return new DerSequence(algorithm, content);
    }
}
