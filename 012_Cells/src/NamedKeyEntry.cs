/*
 * Holds an optional identifier key, an optional name and a WorkbookReference value, read from and
 * written back to an ordered sequence. Wrap and Create turn sequence input into an instance
 * through the private parsing constructor. GetIdentity rebuilds a DER sequence in the same key,
 * name, value order that the parser accepts.
 */
using System;
using System.Collections;

internal sealed class NamedKeyEntry
    : SerializableBase
{
    private readonly ObjectIdentifier key;
    private readonly string name;
    private readonly WorkbookReference value;

    private NamedKeyEntry(
        ElementSet seq)
    {
        // The length check comes first, so at most three elements are examined below; an empty
        // sequence leaves all three fields null.
        if (seq.Count() > 3)
            throw new ArgumentException(StringPool.Lookup(-188232360) + seq.Count());

        IEnumerator e = seq.GetEnumerator();
        if (e.MoveNext())
        {
            SerializableBase obj = (SerializableBase)e.Current;
            if (obj is ObjectIdentifier)
            {
                this.key = (ObjectIdentifier)obj;
            }
            else if (obj is DescriptorBase2)
            {
                this.name = DescriptorBase2.awul(obj).oxq();
            }
            else if (obj is INamedValue)
            {
                this.value = WorkbookReference.bvao(obj);
            }
            else
            {
                throw new ArgumentException(StringPool.Lookup(-188347706) + StreamUtil.GetTypeName(obj));
            }
        }

        // Elements are positional but optional: a key is accepted only first, a name only first or
        // second, and a value in any slot. A second descriptor after a first one replaces the
        // name, and a later value likewise replaces an earlier one.
        if (e.MoveNext())
        {
            SerializableBase obj = (SerializableBase)e.Current;
            if (obj is DescriptorBase2)
            {
                this.name = DescriptorBase2.awul(obj).oxq();
            }
            else if (obj is INamedValue)
            {
                this.value = WorkbookReference.bvao(obj);
            }
            else
            {
                throw new ArgumentException(StringPool.Lookup(-188347706) + StreamUtil.GetTypeName(obj));
            }
        }

        if (e.MoveNext())
        {
            SerializableBase obj = (SerializableBase)e.Current;
            if (obj is INamedValue)
            {
                this.value = WorkbookReference.bvao(obj);
                return;
            }
            throw new ArgumentException(StringPool.Lookup(-188347706) + StreamUtil.GetTypeName(obj));
        }
    }

    public NamedKeyEntry(ObjectIdentifier key,
        string name, WorkbookReference value)
    {
        this.key = key;
        this.name = name;
        this.value = value;
    }
    public static readonly ObjectIdentifier TypePrefix = new ObjectIdentifier(LabelSet2.bfak + StringPool.Lookup(-188341521));
    public static NamedKeyEntry Wrap(object obj)
    {
        // Null comes back as null and an existing instance comes back as is; only an ElementSet is
        // parsed, and anything else throws.
        if (obj == null || obj is NamedKeyEntry)
        {
            return (NamedKeyEntry)obj;
        }
        if (obj is ElementSet)
        {
            return new NamedKeyEntry((ElementSet)obj);
        }
        throw new ArgumentException(StringPool.Lookup(-188233160)
            + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188347025));
    }

    public static NamedKeyEntry Create(
        Source obj,
        bool isExplicit)
    {
        // isExplicit only steers ElementSet.FromAsn1Object; the resulting set then goes through
        // Wrap.
        return Wrap(ElementSet.FromAsn1Object(obj, isExplicit));
    }

    public ObjectIdentifier GetKey()
    {
        return this.key;
    }

    public WorkbookReference GetValue()
    {
        return this.value;
    }

    public string GetName()
    {
        return this.name;
    }

    public override Asn1Object GetIdentity()
    {
        ElementCollection v = new ElementCollection();

        v.xha(new SerializableBase[] { this.key });

        // The name is emitted only when set, wrapped as a DescriptorBase2 with true, while the key
        // and value go through xha.
        if (this.name != null)
        {
            v.xgz(new DescriptorBase2(this.name, true));
        }

        v.xha(new SerializableBase[] { this.value });

        return new DerSequence(v);
    }
}
