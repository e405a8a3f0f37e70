/*
 * Holds one of two forms: a Header built from 0 or 1, or an ObjectIdentifier. IsBqo tells them
 * apart, and BqoValue and HzbValue cast Value, so calling one on the other form throws
 * InvalidCastException.
 */
using Aspose.Cells;
using System;
internal sealed class TypedValue3 : SerializableBase, IEncodable
{
    internal SerializableBase Value;
    public TypedValue3(int a)
    {
        if (a == 0 || a == 1)
        {
            Value = new Header(a);
            return;
        }
        throw new ArgumentException(StringPool.Lookup(-188303071) + a.ToString());
    }

    public TypedValue3(ObjectIdentifier a)
    {
        Value = a;
    }

    public static TypedValue3 Wrap(object a)
    {
        // Null passes through as null.
        if (a == null || a is TypedValue3)
        {
            return (TypedValue3)a;
        }
        if (a is Header)
        {
            // A Header is rebuilt through the int constructor, so a Header whose value is not 0 or
            // 1 throws here.
            return new TypedValue3(Header.GetInstance(a).GetValue());
        }
        if (a is ObjectIdentifier)
        {
            return new TypedValue3(ObjectIdentifier.FromObject(a));
        }
        throw new ArgumentException(StringPool.Lookup(-188308791) + StreamUtil.GetTypeName(a), StringPool.Lookup(-188303095));
    }

    public bool IsBqo()
    {
        return Value is Header;
    }

    public int BqoValue()
    {
        return ((Header)Value).GetValue();
    }

    public ObjectIdentifier HzbValue()
    {
        return (ObjectIdentifier)Value;
    }

    public override Asn1Object GetIdentity()
    {
        return Value.GetIdentity();
    }
}
