/*
 * Wraps a single WorkbookReference, fixed at construction, as a SerializableBase whose identity
 * comes from that reference; FromObject turns loose objects into instances.
 */
using System;

internal sealed class Container : SerializableBase
{
    private readonly WorkbookReference reference;

    private Container(WorkbookReference reference)
    {
        this.reference = reference;
    }

    public Container(string value)
    {
        this.reference = new WorkbookReference(value);
    }

    /// <summary>
    /// An existing Container is returned as the same instance, and an INamedValue is wrapped
    /// through bvao. Any other value, including null, throws an ArgumentException whose message
    /// includes the value's type name.
    /// </summary>
    public static Container FromObject(object value)
    {
        if (value is Container)
        {
            return (Container) value;
        }
        if (value is INamedValue)
        {
            return new Container(WorkbookReference.bvao(value));
        }
        throw new ArgumentException(StringPool.Lookup(-188222704) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188347082));
    }

    public WorkbookReference GetArchive()
    {
        return this.reference;
    }

    public override Asn1Object GetIdentity()
    {
        return this.reference.ktd();
    }
}
