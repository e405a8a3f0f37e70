/*
 * Wraps an object identifier together with one ASN.1 value, and converts back to a two-element DER
 * sequence. It is built either directly from an identifier and a value, or by FromObject from a
 * two-element ElementSet. GetIdentity writes the identifier first and the value second, which is
 * the same order the private constructor reads them in.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Windows.Forms;

internal sealed class CachePair : SerializableBase {
    private readonly ObjectIdentifier first;

    private readonly Asn1Object second;

    /// <summary>
    /// The set must hold exactly two elements; the error message reports the actual count. The
    /// first element's identity is cast to ObjectIdentifier, so a non-identifier first element
    /// throws InvalidCastException.
    /// </summary>
    private CachePair(ElementSet a)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188335044));
        }
        if (a.Count() != 2)
        {
            string text = StringPool.Lookup(-188232360);
            throw new ArgumentException(text + a.Count(), StringPool.Lookup(-188335103));
        }
        first = (ObjectIdentifier)a[0].GetIdentity();
        second = a[1].GetIdentity();
    }

    public CachePair(ObjectIdentifier a, SerializableBase b)
    {
        first = a;
        second = b.GetIdentity();
    }

    /// <summary>
    /// Null and existing CachePair instances are returned unchanged, and an ElementSet is parsed.
    /// Any other type throws ArgumentException, naming that type.
    /// </summary>
    public static CachePair FromObject(object a)
    {
        if (a == null || a is CachePair)
        {
            return (CachePair)a;
        }
        if (a is ElementSet)
        {
            return new CachePair((ElementSet)a);
        }
        throw new ArgumentException(StringPool.Lookup(-188335094) + StreamUtil.GetTypeName(a), StringPool.Lookup(-188334897));
    }

    public ObjectIdentifier GetFirst()
    {
        return first;
    }

    public Asn1Object GetSecond()
    {
        return second;
    }

    /// <summary>
    /// Builds a new sequence on every call rather than caching one.
    /// </summary>
    public override Asn1Object GetIdentity()
    {
        return new DerSequence(new SerializableBase[]
        {
            first,
            second
        });
    }
}
