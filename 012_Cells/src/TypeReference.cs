/// <summary>
/// A four-part value that converts to a DER sequence of mode, source, target and options, in that
/// order. It can be built from parts, in which case mode is a Header of 2 when the source's
/// identity is a Source and 0 otherwise. It can also be read back from an ElementSet whose elements
/// come in the same order.
/// </summary>
internal sealed class TypeReference : SerializableBase
{
    private Header mode;
    private SourceNode source;
    private Algorithm target;
    private BlobValue options;
    public TypeReference(SourceNode a, Algorithm b, BlobValue e)
    {
        if (a.GetIdentity() is Source)
        {
            mode = new Header(2);
        }
        else
        {
            mode = new Header(0);
        }
        source = a;
        target = b;
        options = e;
    }
    public TypeReference(ElementSet a)
    {
        // Element 0 must be a Header and element 3 a BlobValue, or the casts throw.
        mode = (Header)a[0];
        source = SourceNode.axtu(a[1]);
        target = Algorithm.CreateFromObject(a[2]);
        options = (BlobValue)a[3];
    }
    /// <summary>
    /// Null returns null, and an existing TypeReference comes back unchanged. An ElementSet is
    /// parsed, and any other type throws ArgumentException naming that type.
    /// </summary>
    public static TypeReference FromObject(object a)
    {
        if (a == null)
        {
        }
        else
        {
            if (a is TypeReference)
            {
            }
            else
            {
                if (a is ElementSet)
                {
                    return new TypeReference((ElementSet)a);
                }
                throw new System.ArgumentException(StringPool.Lookup(-188231828) + StreamUtil.GetTypeName(a));
            }
        }
        return (TypeReference)a;
    }
    public Header GetMode()
    {
        TypeReference a =
        this;
        return a.mode;
    }
    public SourceNode GetSource()
    {
        TypeReference a = this; return a.source;
    }
    public Algorithm GetTarget()
    {
        TypeReference a = this;
        return a.target;
    }
    public BlobValue GetOptions()
    {
        TypeReference a = this;
        return a.options;
    }
    public override Asn1Object GetIdentity()
    {
        SerializableBase[] a = new SerializableBase[] { mode, source, target, options };
        return new DerSequence(a);
    }
}
