using System;

/// <summary>Holds an object identifier together with an optional encodable value.</summary>
internal class CssValueTerm
    : AsnEncodable
{
    private readonly ObjectIdentifier head;

    private readonly AsnEncodable tail;

    /// <summary>
    /// Separates "built with a tail" from "tail present": the two-argument constructor sets this
    /// even when the tail passed is null, and GetContent then writes a placeholder.
    /// </summary>
    private readonly bool hasTail;

    public CssValueTerm(ObjectIdentifier head)
    {
        this.head = head;
    }

    public CssValueTerm(string identifier)
    {
        this.head = new ObjectIdentifier(identifier);
    }

    public CssValueTerm(ObjectIdentifier head, AsnEncodable tail)
    {
        this.head = head;
        this.tail = tail;
        this.hasTail = true;
    }

    internal CssValueTerm(EncodableSequence sequence)
    {
        // Only a head, or a head followed by one value, is accepted; an empty sequence or one with
        // three or more elements throws.
        if (sequence.GetCount() < 1 || sequence.GetCount() > 2) {
            throw new ArgumentException("Bad sequence size: " + sequence.GetCount());
        }

        this.head = ObjectIdentifier.GetInstance(sequence[0]);
        this.hasTail = sequence.GetCount() == 2;
        if (this.hasTail) {
            this.tail = sequence[1];
        }
    }

    /// <summary>return an instance from the passed in tagged object.</summary>
    /// <param name="obj">the tagged object.</param>
    /// <param name="explicitly">whether the tagging is explicit.</param>
    /// <returns>an instance, or null.</returns>
    public static CssValueTerm CreateFromTerm(Asn1TaggedObject obj, bool explicitly)
    {
        return CreateFromObject(EncodableSequence.FromParser(obj, explicitly));
    }

    /// <summary>return an instance from the passed in object.</summary>
    /// <param name="obj">an instance or an object that can be converted into one.</param>
    /// <exception cref="T:System.ArgumentException">if the object cannot be converted.</exception>
    /// <returns>an instance, or null.</returns>
    public static CssValueTerm CreateFromObject(object obj)
    {
        // A null input returns null, and an existing instance is returned itself rather than
        // rebuilt.
        if (obj == null || obj is CssValueTerm) {
            return (CssValueTerm)obj;
        }

        if (obj is ObjectIdentifier) {
            return new CssValueTerm((ObjectIdentifier)obj);
        }

        if (obj is string) {
            return new CssValueTerm((string)obj);
        }

        if (obj is EncodableSequence) {
            return new CssValueTerm((EncodableSequence)obj);
        }

        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }

    /// <returns>the object identifier</returns>
    public virtual ObjectIdentifier GetHead()
    {
        return this.head;
    }

    /// <returns>the optional value</returns>
    public AsnEncodable GetTail()
    {
        return this.tail;
    }

    public override PdfObject GetContent()
    {
        ItemList items = new ItemList(new AsnEncodable[] { this.head });
        if (this.hasTail) {
            // A tail that was supplied as null still takes the second slot as an empty block, so
            // the encoded sequence has two elements whenever hasTail is set.
            if (this.tail != null) {
                items.AddRange(new AsnEncodable[] { this.tail });
            }
            else {
                items.AddRange(new AsnEncodable[] { EmptyBinaryBlock.Instance });
            }
        }

        return new DerSequence(items);
    }
}
