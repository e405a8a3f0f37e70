/*
 * Pairs a required IsoDateTimeValue with an optional StatusLabel and moves them to and from a DER
 * sequence. Wrap turns null, an existing instance or an ElementSet into an instance, reading the
 * date from element 0 and the label from element 1 when present. GetIdentity writes them back in
 * that order.
 */
using System;
internal sealed class EffectGroup : SerializableBase
{
    private readonly IsoDateTimeValue primaryItem;
    private readonly StatusLabel secondaryItem;
    public EffectGroup(IsoDateTimeValue thumbnailData, StatusLabel embedPostScriptData)
    {
        if (thumbnailData == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188349665));
        }

        primaryItem = thumbnailData;
        secondaryItem = embedPostScriptData;
    }

    private EffectGroup(ElementSet elements)
    {
        // A first element of any other type makes this cast throw InvalidCastException.
        primaryItem = (IsoDateTimeValue)elements[0];
        if (elements.Count() > 1)
        {
            secondaryItem = new StatusLabel(ItemFactory.arhj((Source)elements[1], true));
        }
    }

    public static EffectGroup Wrap(Source source, bool isExplicit)
    {
        return Wrap(ElementSet.FromAsn1Object(source, isExplicit));
    }

    public static EffectGroup Wrap(object  obj)
    {
        if (obj == null || obj is EffectGroup)
        {
            // Null is handed back as null rather than rejected.
            return (EffectGroup)obj;
        }
        if (obj is ElementSet)
        {
            return new EffectGroup((ElementSet)obj);
        }
        throw new ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188349472));
    }

    public IsoDateTimeValue GetPrimaryItem() 
    {
        return primaryItem;
    }
    
    public StatusLabel GetSecondaryItem() 
    {
        return secondaryItem;
    }
    
    public override Asn1Object GetIdentity() 
    {
        ElementCollection items = new ElementCollection(new SerializableBase[] { primaryItem});
        // The label, which may be null, goes through xgz with these flags instead of being placed
        // in the constructor array.
        items.xgz(true, 0, secondaryItem);
        DerSequence sequence = new DerSequence(items);
        return sequence;
    }
}
