/*
 * Turns an object into a ValuePair: an existing one is returned, an ElementSet is wrapped, and
 * anything else throws ArgumentException. ToAggregate encodes cbad and then cbaf as a two-item
 * DerSequence.
 */
using System;

internal sealed partial class ValuePair : Algorithm
{
    public static ValuePair FromObject(object obj)
    {
        if (obj is ValuePair)
        {
            return (ValuePair)obj;
        }

        if (obj is ElementSet)
        {
            return new ValuePair((ElementSet)obj);
        }

        throw new ArgumentException(StringPool.Lookup(-188232898) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188348998));
    }

    public Asn1Object ToCmc()
    {
        // Unlike ToAggregate, only the cbaf part is used here.
        return cbaf().GetIdentity();
    }

    public override Asn1Object ToAggregate()
    {
        SerializableBase[] array = new SerializableBase[2];
        array[0] = cbad();
        array[1] = cbaf();
        return new DerSequence(array);
    }
}
