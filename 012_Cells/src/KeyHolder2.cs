/*
 * Holds three optional values, each stored under a tag: key bytes under 0, a signer list under 1
 * and a number under 2. Instances are built from a parsed element set, from bytes that a gyt
 * instance computes over extension data, or from raw bytes. GetIdentity writes the values back
 * into a DerSequence under the same tags. FromObject returns existing instances as they are,
 * unwraps EffectEntry, parses any other object and maps null to null.
 */
using System;

internal class KeyHolder2 : SerializableBase
{
    private readonly BlobValue keyValue;

    private readonly ElementList3 signer;

    private readonly Header recipient;

    protected internal KeyHolder2(ElementSet a)
    {
        foreach (object item in a)
        {
            Source source = Source.Cast((object)(SerializableBase)item);
            // The tag number picks the field, and any tag outside 0 to 2 throws. If a tag repeats,
            // the later element overwrites the earlier one.
            int tag = source.GetCount();
            switch (tag)
            {
                default:
                    throw new ArgumentException(StringPool.Lookup(-188334586));
                case 0:
                    keyValue = BlobValue.FromObject(source, false);
                    break;
                case 1:
                    signer = ElementList3.FromSource(source, false);
                    break;
                case 2:
                    recipient = Header.abwv(source, false);
                    break;
            }
        }
    }

    public KeyHolder2(ExtensionData a, ElementList3 b, BigNumber2 e)
    {
        // The output buffer is sized by Length(). The input bytes are written in, and CopyTo then
        // places the result into array at offset 0.
        BlockCipher digest = new gyt();
        byte[] array = new byte[digest.Length()];
        byte[] array2 = a.alqr().zxb();
        digest.WriteBytes(array2, 0, array2.Length);
        digest.CopyTo(array, 0);
        keyValue = new AsnOctetString(array);
        signer = b;
        // A null e leaves recipient null, so GetRecipient returns null.
        recipient = ((e != null) ? new Header(e) : null);
    }

    public KeyHolder2(byte[] a, ElementList3 b, BigNumber2 e)
    {
        keyValue = ((a == null) ? null : new AsnOctetString(a));
        signer = b;
        recipient = ((e != null) ? new Header(e) : null);
    }

    public static KeyHolder2 FromReader(Source a, bool b)
    {
        return FromObject((object)ElementSet.FromAsn1Object(a, b));
    }

    public static KeyHolder2 FromObject(object a)
    {
        if (a is KeyHolder2)
        {
            return (KeyHolder2)a;
        }

        if (a is EffectEntry)
        {
            return FromObject((object)EffectEntry.acah((EffectEntry)a));
        }

        return (a == null) ? null : new KeyHolder2(ElementSet.FromObject(a));
    }

    public static KeyHolder2 FromEncoded(AlertData a)
    {
        return FromObject((object)AlertData.bpae(a, AlertData.bozn));
    }

    public byte[] GetKeyBytes()
    {
        return (keyValue != null) ? keyValue.bjvb() : null;
    }

    public ElementList3 GetSigner()
    {
        return signer;
    }

    public BigNumber2 GetRecipient()
    {
        return (recipient != null) ? recipient.abwx() : null;
    }

    public override Asn1Object GetIdentity()
    {
        ElementCollection items = new ElementCollection();
        // Tags 0, 1 and 2 match the cases in the parsing constructor, so an encoded instance can
        // be read back into the same fields.
        items.xgz(false, 0, keyValue);
        items.xgz(false, 1, signer);
        items.xgz(false, 2, recipient);
        return new DerSequence(items);
    }

    public override string ToString()
    {
        return StringPool.Lookup(-188305776) + ((keyValue != null)
            ? ByteEncoder2.akkh(keyValue.bjvb())
            : StringPool.Lookup(-187763071)) +
               StringPool.Lookup(-187749573);
    }
}
