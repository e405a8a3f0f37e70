/*
 * Holds an object identifier with optional parameters and converts between that pair and a
 * sequence form. CreateFromObject returns null for null, passes an existing instance through, and
 * otherwise parses a sequence of one or two elements. GetIdentity rebuilds a DER sequence with the
 * identifier first and the parameters after it.
 */
using System;
using System.Drawing.Drawing2D;
internal class Algorithm : SerializableBase
{
    private readonly ObjectIdentifier identifier;
    private readonly SerializableBase parameters;
    public Algorithm(ObjectIdentifier identifier)
    {
        this.identifier = identifier;
    }
    [Obsolete("Use version taking a DerObjectIdentifier")]
    public Algorithm(string identifier)
    {
        this.identifier = new ObjectIdentifier(identifier);
    }
    public Algorithm(ObjectIdentifier identifier, SerializableBase parameters)
    {
        this.identifier = identifier;
        this.parameters = parameters;
    }
    /// <summary>
    /// Only one- or two-element sequences are accepted; any other count throws, with the count
    /// appended to the message.
    /// </summary>
    internal Algorithm(ElementSet elements)
    {
        if (elements.Count() < 1 || elements.Count() > 2)
        {
            throw new ArgumentException(StringPool.Lookup(-188232360) + elements.Count().ToString());
        }

        identifier = ObjectIdentifier.FromObject(elements[0]);
        // With a single element the parameters stay null.
        parameters = elements.Count() >= 2 ? elements[1] : null;
    }

    public static Algorithm CreateFromTagged(Source source, bool isExplicit)
    {
        return CreateFromObject(ElementSet.FromAsn1Object(source, isExplicit));
    }

    public static Algorithm CreateFromObject(object value)
    {
        if (value == null)
        {
            return null;
        }

        if (value is Algorithm)
        {
            return (Algorithm)value;
        }

        return new Algorithm(ElementSet.FromObject(value));
    }

    public virtual ObjectIdentifier GetIdentifier()
    {
        return identifier;
    }

    /// <summary>
    /// Returns the same field as GetIdentifier.
    /// </summary>
    public virtual ObjectIdentifier GetIdentifierValue()
    {
        return identifier;
    }

    public virtual SerializableBase GetParameters()
    {
        return parameters;
    }

    public override Asn1Object GetIdentity()
    {
        var collection = new ElementCollection(new SerializableBase[] { identifier });
        // Parameters are added only after the identifier, which keeps identifier-first order in
        // the encoded sequence.
        collection.xha(new SerializableBase[] { parameters });
        return new DerSequence(collection);
    }
}
