/// <summary>
/// Holds a three- or four-element ASN.1 sequence: a header built from a version, an optional object
/// identifier, an Algorithm and a bit-string payload. The public constructor sets the identifier
/// only for version 2, so other versions leave it null. Parse returns null and existing instances
/// as they are, wraps an ElementSet, and throws ArgumentException for any other type. A sequence
/// with fewer than three or more than four elements is rejected, and the message includes the
/// count. With four elements, element 1 is the identifier and the algorithm and payload move to 2
/// and 3. GetIdentity rebuilds a DerSequence in the same order, passing the identifier through
/// AddOptional.
/// </summary>
internal sealed class SeriesRecord3 : SerializableBase
{
    internal readonly ItemFactory header;

    internal readonly ObjectIdentifier extension;

    internal readonly Algorithm source;

    internal readonly DerBitString payload;

    public SeriesRecord3(int version, string identifier, Algorithm algorithm, byte[] data)
    {
        header = new ItemFactory(version);
        if (version == 2)
        {
            extension = new ObjectIdentifier(identifier);
        }

        source = algorithm;
        payload = new DerBitString(data);
    }

    private SeriesRecord3(ElementSet sequence)
    {
        if (sequence.Count() > 4 || sequence.Count() < 3)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188232360) + sequence.Count().ToString());
        }

        header = ItemFactory.FromObject(sequence[0]);
        int offset = 0;
        if (sequence.Count() == 4)
        {
            extension = ObjectIdentifier.FromObject(sequence[1]);
            offset++;
        }

        source = Algorithm.FromObject(sequence[1 + offset]);
        payload = DerBitString.FromObject(sequence[2 + offset]);
    }

    public static SeriesRecord3 Parse(object obj)
    {
        if (obj == null || obj is SeriesRecord3)
        {
            return (SeriesRecord3)obj;
        }

        if (obj is ElementSet)
        {
            return new SeriesRecord3((ElementSet)obj);
        }

        throw
            new System.ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188307558));
    }

    public static SeriesRecord3 Parse(Source source, bool isExplicit)
    {
        return Parse(ElementSet.FromAsn1Object(source, isExplicit));
    }

    public ItemFactory GetHeader()
    {
        return header;
    }

    public ObjectIdentifier GetExtension()
    {
        return extension;
    }

    public Algorithm GetSource()
    {
        return source;
    }

    public DerBitString GetPayload()
    {
        return payload;
    }

    public override Asn1Object GetIdentity()
    {
        ElementCollection items = new ElementCollection(new SerializableBase[] { header });
        items.AddOptional(new SerializableBase[] { extension });
        items.Add(new SerializableBase[] { source, payload });
        return new DerSequence(items);
    }
}
