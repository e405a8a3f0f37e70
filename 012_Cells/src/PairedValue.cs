/*
 * Holds an EncodedPair and an optional BlobValue. FromObject passes null or a PairedValue through
 * unchanged, builds one from an ElementSet whose first element is the pair and whose optional
 * second element is the blob, and throws for any other type. GetIdentity writes the pair into a
 * DerSequence and hands the blob to xgz with true and 0.
 */
using System;
internal sealed class PairedValue : SerializableBase
{
    private EncodedPair primary;
    private BlobValue secondary;
    public PairedValue(EncodedPair primary, BlobValue secondary)
    {
        this.primary = primary;
        this.secondary = secondary;
    }
    private PairedValue(ElementSet set)
    {
        primary = EncodedPair.GetInstance(set[0]);
        // Elements past the second are ignored, and with a single element secondary stays null.
        if (set.Count() > 1)
        {
            secondary = BlobValue.FromObject((Source)set[1], true);
        }
    }
    public static PairedValue FromFormula(Source source, bool isExplicit)
    {
        return FromObject(ElementSet.FromAsn1Object(source, isExplicit));
    }
    public static PairedValue FromObject(object value)
    {
        if (value == null || value is PairedValue)
        {
            return (PairedValue)value;
        }
        if (value is ElementSet)
        {
            return new PairedValue((ElementSet)value);
        }
        throw new ArgumentException(StringPool.Lookup(-188232212) + StreamUtil.GetTypeName(value));
    }
    public EncodedPair GetPrimary()
    {
        return primary;
    }
    public BlobValue GetSecondary()
    {
        return secondary;
    }
    public override Asn1Object GetIdentity()
    {
        SerializableBase[] elements = new SerializableBase[1];
        elements[0] = primary;
        ElementCollection collection = new ElementCollection(elements);
        collection.xgz(true, 0, secondary);
        return new DerSequence(collection);
    }
}
