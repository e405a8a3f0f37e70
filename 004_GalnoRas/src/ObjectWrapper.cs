/*
 * Models a sequence with an optional version tagged [0], an optional name tagged [1], a required
 * inner requests sequence and optional extensions tagged [2]. It parses that layout from an
 * EncodableSequence and rebuilds it as a DerSequence. The versionPresent flag records whether the
 * version was written explicitly, so an explicit default version survives a round trip.
 */
using System;

internal sealed class ObjectWrapper : AsnEncodable
{
    public static ObjectWrapper Create(Asn1TaggedObject taggedObject, bool isExplicit)
    {
        return Create(EncodableSequence.FromParser(taggedObject, isExplicit));
    }

    /// <summary>
    /// A null or an existing ObjectWrapper is returned unchanged. Only an EncodableSequence is
    /// wrapped, and any other type throws ArgumentException.
    /// </summary>
    public static ObjectWrapper Create(object obj)
    {
        if (obj == null || obj is ObjectWrapper)
        {
            return (ObjectWrapper)obj;
        }

        if (obj is EncodableSequence)
        {
            return new ObjectWrapper((EncodableSequence)obj);
        }

        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }

    public OctetStringWrapper GetRoot()
    {
        return this.version;
    }

    public GeneralName GetOwner()
    {
        return this.requestorName;
    }

    public EncodableSequence GetContent9()
    {
        return this.requests;
    }

    public Asn1Extension GetTrailer()
    {
        return this.extensions;
    }

    private static readonly OctetStringWrapper DefaultVersion = new OctetStringWrapper(0);

    private readonly OctetStringWrapper version;

    private readonly GeneralName requestorName;

    private readonly EncodableSequence requests;

    private readonly Asn1Extension extensions;

    private bool versionPresent = false;

    public ObjectWrapper(GeneralName requestorName, EncodableSequence requests, Asn1Extension extensions)
    {
        this.version = DefaultVersion;
        this.requestorName = requestorName;
        this.requests = requests;
        this.extensions = extensions;
    }

    private ObjectWrapper(EncodableSequence sequence)
    {
        int index = 0;

        AsnEncodable first = sequence[index];

        // Only a tagged first element with Size 0 is read as the version. A tagged element with
        // another Size keeps the default version and leaves index at 0, so the name check below
        // reads that same element.
        if (first is Asn1TaggedObject)
        {
            Asn1TaggedObject tagged = (Asn1TaggedObject)first;

            if (tagged.Size == 0)
            {
                versionPresent = true;
                version = OctetStringWrapper.GetInstance(tagged, true);
                index++;
            }
            else
            {
                version = DefaultVersion;
            }
        }
        else
        {
            version = DefaultVersion;
        }

        Asn1TaggedObject nameObject = sequence[index] as Asn1TaggedObject;

        if (nameObject != null)
        {
            requestorName = GeneralName.beng(nameObject, true);

            index++;
        }

        requests = (EncodableSequence)sequence[index++];

        // Extensions are read only when exactly one element remains after the requests. For
        // example, with four elements tagged [0], tagged [1], requests and tagged [2], index moves
        // 0→1→2, the requests are read at 2, and index becomes 3. The count is 4, which equals
        // 3+1, so element 3 is read as the extensions.
        if (sequence.GetCount() == index + 1)
        {
            extensions = Asn1Extension.anpr((Asn1TaggedObject)sequence[index], true);
        }
    }

    public override PdfObject GetContent()
    {
        ItemList items = new ItemList(new AsnEncodable[0]);

        // The version is emitted if it differs from the default or was present on input. Objects
        // built by the public constructor leave out the default version.
        if (!this.version.Equals(DefaultVersion) || this.versionPresent)
        {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 0, this.version) });
        }

        if (this.requestorName != null)
        {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 1, this.requestorName) });
        }

        items.AddRange(new AsnEncodable[] { this.requests });

        if (this.extensions != null)
        {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 2, this.extensions) });
        }

        return new DerSequence(items);
    }
}
