/*
 * Holds an X.509 extended key usage value both as its DER sequence and as a lookup table of the
 * purpose identifiers it contains. Instances come from KeyPurposeId values, from an arbitrary
 * enumeration, or from FromObject. FromObject accepts an existing instance or a sequence, and for
 * a ScopeKey it parses the extension and converts the result in turn. GetContent returns the
 * stored sequence for encoding.
 */
using System;
using System.Collections;

/**
 * The extendedKeyUsage object.
 * <pre>
 *      extendedKeyUsage ::= SEQUENCE SIZE (1..MAX) OF KeyPurposeId
 * </pre>
 */
internal sealed class PurposeSet
    : AsnEncodable
{
    /// <summary>
    /// The sequence is kept as given or built, so encoding keeps its element order.
    /// </summary>
    internal readonly EncodableSequence PurposeSequence;
    /// <summary>
    /// Each identifier maps to itself, and Contains and the Get methods read this table. Adding the
    /// same identifier twice makes IDictionary.Add throw ArgumentException.
    /// </summary>
    internal readonly IDictionary PurposeTable = EnvironmentHelpers.NewHashtable();

    private PurposeSet(EncodableSequence seq)
    {
        this.PurposeSequence = seq;

        // Every element must be an ObjectIdentifier, and the first element of another type aborts
        // construction with ArgumentException.
        foreach (object o in seq)
        {
            if (!(o is ObjectIdentifier))
            {
                throw new ArgumentException("Only DerObjectIdentifier instances allowed in ExtendedKeyUsage.");
            }

            PurposeTable.Add(o, o);
        }
    }

    public PurposeSet(
        params KeyPurposeId[] usages)
    {
        this.PurposeSequence = new DerSequence(usages);

        foreach (KeyPurposeId usage in usages)
        {
            PurposeTable.Add(usage, usage);
        }
    }

    public PurposeSet(
        IEnumerable usages)
    {
        ItemList v = new ItemList(new AsnEncodable[0]);

        // Each element is cast to PdfObject by the foreach, so an element of another type fails
        // with InvalidCastException.
        foreach (PdfObject usage in usages)
        {
            v.AddRange(new AsnEncodable[] { usage });
            PurposeTable.Add(usage, usage);
        }

        this.PurposeSequence = new DerSequence(v);
    }

    public static PurposeSet FromSequence(Asn1TaggedObject obj, bool explicitly)
    {
        return FromObject(EncodableSequence.FromParser(obj, explicitly));
    }

    public static PurposeSet FromObject(
        object obj)
    {
        if (obj is PurposeSet)
        {
            return (PurposeSet) obj;
        }

        if (obj is EncodableSequence)
        {
            return new PurposeSet((EncodableSequence) obj);
        }

        if (obj is ScopeKey)
        {
            return FromObject(ScopeKey.ParseExtension((ScopeKey)obj));
        }

        // Any other type is rejected, with its type name in the message.
        throw new ArgumentException("Invalid ExtendedKeyUsage: " + obj.GetType().Name);
    }

    public bool Contains(
        KeyPurposeId keyPurposeId)
    {
        // The non-generic indexer yields null for a missing key, so an absent purpose gives false.
        return PurposeTable[keyPurposeId] != null;
    }

    /**
     * Returns all extended key usages.
     * The returned ArrayList contains DerObjectIdentifier instances.
     * @return An ArrayList with all key purposes.
     */
    public ArrayList GetPurposes()
    {
        return new ArrayList(PurposeTable.Values);
    }

    public IList GetPurposeList()
    {
        return EnvironmentHelpers.ListFromCollection(PurposeTable.Values);
    }

    public int CountPurposes()
    {
        return PurposeTable.Count;
    }

    public override PdfObject GetContent()
    {
        return PurposeSequence;
    }
}
