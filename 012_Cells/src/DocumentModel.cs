/*
 * Holds a record made of a key, a name, a date-time value, an element set and optional extra data,
 * and converts it to and from an ASN.1 sequence. FromSource and FromObject route parsed input into
 * the private sequence constructor. GetIdentity rebuilds a DER sequence and emits the key under
 * context tag 0 only when it was read explicitly or differs from the default of zero.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class DocumentModel : SerializableBase
{
    /// <summary>
    /// Set only by the sequence constructor, so a key that was present in the input is written back
    /// even when it equals DefaultKey.
    /// </summary>
    private readonly bool hasExplicitKey;

    private readonly Header key;

    private readonly KeyWrapper3 name;

    private readonly IsoDateTimeValue value;

    private readonly ElementSet tag;

    private readonly AlertData extra;

    public DocumentModel(Header key, KeyWrapper3 name, IsoDateTimeValue value, ElementSet tag, AlertData extra)
    {
        this.key = key;
        this.name = name;
        this.value = value;
        this.tag = tag;
        this.extra = extra;
    }

    /// <summary>
    /// A leading Source is read as the key only when GetCount() is zero; otherwise element 0
    /// becomes the name. For example, [Source, name, value, tag] starts the name at index 1, while
    /// [name, value, tag] starts it at 0. The three elements after the key are required in this
    /// order, and a wrong type throws InvalidCastException from the casts.
    /// </summary>
    private DocumentModel(ElementSet sequence)
    {
        int index = 0;
        if (sequence[0] is Source tagged)
        {
            if (tagged.GetCount() == 0)
            {
                hasExplicitKey = true;
                key = Header.GetInstanceFrom(tagged, true);
                index++;
            }
            else
            {
                key = DefaultKey;
            }
        }
        else
        {
            key = DefaultKey;
        }

        name = KeyWrapper3.Wrap(sequence[index++]);
        value = (IsoDateTimeValue)sequence[index++];
        tag = (ElementSet)sequence[index++];
        // One more element after the tag is optional extra data; anything beyond it is ignored.
        if (sequence.Count() > index)
        {
            extra = AlertData.bpad((Source)sequence[index], true);
        }
    }

    private static readonly Header DefaultKey = new Header(0);

    public static DocumentModel FromSource(Source source, bool explicitly) => FromObject(ElementSet.FromAsn1Object(source, explicitly));

    /// <summary>
    /// Null gives null and an existing model is returned as is. Any type other than ElementSet
    /// throws ArgumentException naming that type.
    /// </summary>
    public static DocumentModel FromObject(object obj)
    {
        if (obj is null)
        {
            return default;
        }

        if (obj is DocumentModel)
        {
            return (DocumentModel)obj;
        }

        if (obj is ElementSet)
        {
            return new DocumentModel((ElementSet)obj);
        }

        throw new ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188349686));
    }

    public Header GetKey() => key;

    public KeyWrapper3 GetName() => name;

    public IsoDateTimeValue GetValue() => value;

    public ElementSet GetTag() => tag;

    public AlertData GetExtra() => extra;

    public override Asn1Object GetIdentity()
    {
        ElementCollection elements = new ElementCollection();
        if (hasExplicitKey || !key.Equals(DefaultKey))
        {
            elements.xgz(new AsnContextTag(true, 0, key));
        }

        elements.xgz(name, value, tag);
        elements.xgz(true, 1, extra);
        return new DerSequence(elements);
    }
}
