/*
 * Holds an object identifier paired with one value and encodes the pair as a two-element DER
 * sequence. FromObject returns null or an existing pair as it is and parses an ElementSet, which
 * must hold exactly two elements with an identifier first. The public constructor wraps a given
 * identifier and encodable instead, storing the encodable's identity.
 */
using System;

internal sealed class ValuePair8 : SerializableBase
{
    private readonly ObjectIdentifier identifier;

    private readonly Asn1Object value;

    private ValuePair8(ElementSet set)
    {
        if (set == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188335596));
        }
        // Any count other than two throws, with the actual count appended to the message; three
        // elements give a message ending in 3.
        if (set.Count() != 2)
        {
            string message = StringPool.Lookup(-188232360);
            int num = set.Count();
            throw new ArgumentException(message + num.ToString(), StringPool.Lookup(-188335591));
        }
        // The cast throws when the first element's identity is not an ObjectIdentifier.
        this.identifier = (ObjectIdentifier)set[0].GetIdentity();
        this.value = set[1].GetIdentity();
    }

    public ValuePair8(ObjectIdentifier identifier, SerializableBase encodable)
    {
        if (identifier == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188335390));
        }
        if (encodable == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188335369));
        }
        this.identifier = identifier;
        this.value = encodable.GetIdentity();
    }

    public static ValuePair8 FromObject(object obj)
    {
        if (obj == null || obj is ValuePair8)
        {
            return (ValuePair8)obj;
        }
        if (obj is ElementSet)
        {
            return new ValuePair8((ElementSet)obj);
        }
        // Any other type throws, and the message includes the type name.
        throw new ArgumentException(StringPool.Lookup(-188335368) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188335445));
    }

    public ObjectIdentifier GetFirst()
    {
        ValuePair8 pair = this;
        return pair.identifier;
    }

    public Asn1Object GetSecond()
    {
        ValuePair8 pair = this;
        return pair.value;
    }

    /// <summary>
    /// The sequence is rebuilt on every call from the stored fields, identifier first and value
    /// second.
    /// </summary>
    public override Asn1Object GetIdentity()
    {
        SerializableBase[] array = new SerializableBase[2];
        array[0] = this.identifier;
        ValuePair8 pair = this;
        array[1] = pair.value;
        return new DerSequence(array);
    }
}
