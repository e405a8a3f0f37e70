/*
 * Pairs an object identifier with any serializable value, and GetIdentity emits the pair as a
 * two-element DER sequence with the identifier first.
 */
using System;

internal sealed class OperandPair : SerializableBase
{
    private readonly ObjectIdentifier identifier;

    private readonly SerializableBase content;

    /// <summary>
    /// Reads only elements 0 and 1, and element 0 must be an ObjectIdentifier or the cast throws
    /// InvalidCastException.
    /// </summary>
    private OperandPair(ElementSet elements)
    {
        identifier = (ObjectIdentifier)(elements[0]);
        content = elements[1];
    }

    public OperandPair(ObjectIdentifier identifier, SerializableBase content)
    {
        this.identifier = identifier;
        this.content = content;
    }

    /// <summary>
    /// An existing pair comes back unchanged and null is rejected; anything else goes through
    /// ElementSet.FromObject.
    /// </summary>
    public static OperandPair Wrap(object obj)
    {
        if (obj is OperandPair)
        {
            return (OperandPair)obj;
        }
        if (obj == null)
        {
            throw new ArgumentNullException("obj");
        }
        return new OperandPair(ElementSet.FromObject(obj));
    }

    public ObjectIdentifier GetFirst()
    {
        return identifier;
    }

    public SerializableBase GetSecond()
    {
        return content;
    }

    public override Asn1Object GetIdentity()
    {
        SerializableBase[] elements = new SerializableBase[2];
        elements[0] = identifier;
        elements[1] = content;
        return new DerSequence(elements);
    }
}
