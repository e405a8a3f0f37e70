/*
 * Adapts three value kinds to one SerializableBase and forwards GetIdentity to the stored value.
 * Wrap picks a constructor by runtime type. A BlobValue is stored inside a context tag numbered 0.
 */
using System;

internal sealed class SourceNode : SerializableBase, IEncodable
{
    private SerializableBase value;
    public SourceNode(ContainerReader a)
    {
        value = a;
    }

    public SourceNode(BlobValue a)
    {
        value = new AsnContextTag(false, 0, (SerializableBase)a);
    }

    public SourceNode(Asn1Object a)
    {
        value = a;
    }

    public static SourceNode Wrap(object a)
    {
        // Null comes back as null, and an existing SourceNode is returned unchanged.
        if (a == null || a is SourceNode)
        {
            return (SourceNode)a;
        }

        if (a is ContainerReader)
        {
            return new SourceNode((ContainerReader)a);
        }

        if (a is BlobValue)
        {
            return new SourceNode((BlobValue)a);
        }

        if (a is Asn1Object)
        {
            return new SourceNode((Asn1Object)a);
        }

        // Any other type throws, with its type name appended to the message.
        throw new System.ArgumentException(StringPool.Lookup(-188232167) + StreamUtil.GetTypeName(a));
    }

    public bool IsFypValue()
    {
        return value is Source;
    }

    public SerializableBase Unwrap()
    {
        // A Source value is converted through BlobValue, and any other value through
        // ContainerReader.
        if (value is Source)
        {
            return BlobValue.FromObject((Source)value, false);
        }

        return ContainerReader.GetInstance(value);
    }

    public override Asn1Object GetIdentity()
    {
        return value.GetIdentity();
    }
}
