using System;

/// <summary>
/// A sequence of exactly two elements.
/// </summary>
internal sealed class TwoPartSequence
    : AsnEncodable
{
    private readonly Asn1GeneralizedTime first;
    private readonly Asn1GeneralizedTime second;

    private TwoPartSequence(EncodableSequence seq)
    {
        // Any count other than two throws, so both elements are always read from the sequence.
        if (seq.GetCount() != 2)
            throw new ArgumentException("Bad sequence size: " + seq.GetCount());

        this.first = Asn1GeneralizedTime.FromObject(seq[0]);
        this.second = Asn1GeneralizedTime.FromObject(seq[1]);
    }

    public TwoPartSequence(
        Asn1GeneralizedTime first,
        Asn1GeneralizedTime second)
    {
        this.first = first;
        this.second = second;
    }

    /// <summary>
    /// Return a TwoPartSequence object from the given object.
    /// </summary>
    /// <param name="obj">Object we want a TwoPartSequence from.
    /// </param>
    /// <returns>
    /// A TwoPartSequence object.
    /// </returns>
    /// <exception cref="System.ArgumentException">
    /// If the object cannot be converted.
    /// </exception>
    public static TwoPartSequence FromObject(
        object obj)
    {
        // Null passes through as null, and an existing instance is returned unchanged.
        if (obj == null || obj is TwoPartSequence)
            return (TwoPartSequence)obj;

        if (obj is EncodableSequence)
            return new TwoPartSequence((EncodableSequence)obj);

        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }

    /// <summary>
    /// Return a TwoPartSequence from a tagged object.
    /// </summary>
    /// <returns>
    /// A TwoPartSequence object.
    /// </returns>
    public static TwoPartSequence FromEncodable(
        Asn1TaggedObject	obj,
        bool			isExplicit)
    {
        // isExplicit selects whether the tag wraps the sequence or replaces its own tag.
        return FromObject(EncodableSequence.FromParser(obj, isExplicit));
    }

    public Asn1GeneralizedTime First()
    {
        return this.first;
    }

    public Asn1GeneralizedTime Second()
    {
        return this.second;
    }

    public override PdfObject GetContent()
    {
        return new DerSequence(new AsnEncodable[]{ this.first, this.second });
    }
}
